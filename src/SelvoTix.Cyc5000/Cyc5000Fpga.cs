/*
 * Builds an FPGA board description by loading a bundled JSON asset when constructed.
 */
using SelvoTix.UniversalFpgaProjectSystem.Fpga;

namespace SelvoTix.Cyc5000;

public class Cyc5000Fpga : FpgaBase
{
    public Cyc5000Fpga() : base(null)
    {
        LoadFromJson("avares://SelvoTix.Cyc5000/Assets/Cyc5000.json");
    }
}
