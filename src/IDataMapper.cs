/*
 * Loads and uploads data of type T, reporting results through callbacks.
 */
using System;

public interface IDataMapper<T>
{
    void LoadData(Action<T, string> onComplete);

    void UploadData(T data, Action<string> onComplete);
}
