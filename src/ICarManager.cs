/// <summary>
/// Finds a car by uid, or the next car for a street number.
/// </summary>
public interface ICarManager
{
    Car GetCarByUid(string uid);

    Car GetNextCar(int currentStreet);
}
