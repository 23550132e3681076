// Saved as a number in the profile (SelectedUnit); 0 is the default unit.
public enum UnitType
{
    Raccoon = 0,
    Vegan = 1,
    Ninja = 2,
    Mummy = 3,
    Unicorn = 4,
    Dino = 5,
    Robot = 6
}
