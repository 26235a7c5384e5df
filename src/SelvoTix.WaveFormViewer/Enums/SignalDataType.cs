/*
 * Defines four signal data formats: binary, hex, decimal and ASCII.
 */
namespace SelvoTix.WaveFormViewer.Enums;

public enum SignalDataType
{
    Binary,
    Hex,
    Decimal,
    Ascii,
}
