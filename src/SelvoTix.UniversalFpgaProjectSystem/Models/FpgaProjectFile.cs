/*
 * Defines a ProjectFile subtype with no behavior of its own, passing its header and top folder
 * straight to the base constructor.
 */
using SelvoTix.ProjectSystem.Models;

namespace SelvoTix.UniversalFpgaProjectSystem.Models;

public class FpgaProjectFile : ProjectFile
{
    public FpgaProjectFile(string header, SelvoTix.Essentials.Models.IProjectFolder topFolder) : base(header, topFolder)
    {
    }
}
