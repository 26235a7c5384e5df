namespace SelvoTix.Essentials.Enums;

/// <summary>
/// Declared in this order, so Error is 0, Warning 1 and Hint 2.
/// </summary>
public enum ErrorType
{
    Error,
    Warning,
    Hint
}
