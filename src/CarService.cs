/// <summary>
/// Car service.
/// </summary>
public class CarService : IWService<CarService, ICarManager>
{
}
