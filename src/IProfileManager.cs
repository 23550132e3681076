/*
 * Holds the user profile. It loads and uploads the profile, supplies a default, checks migration
 * and replaces it wholesale.
 */
using System;

public interface IProfileManager
{
    UserProfile Profile { get; set; }

    void LoadCurrentProfile(Action<UserProfile> onComplete);

    void UploadCurrentProfile();

    UserProfile GetDefaultProfile();

    void CheckMigration();

    void ReplaceProfile(UserProfile newProfile);
}
