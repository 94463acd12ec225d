/// <summary>
/// An ordinary car of a regular road; emergency vehicles are plain Cars.
/// </summary>
public class RegularCar : Car {
}
