namespace SelvoTix.Essentials.Models;

public static class ProjectExplorerNodeExtensions
{
    /// <summary>All nodes below the node, each before its own children.</summary>
    public static IEnumerable<IProjectExplorerNode> Descendants(this IProjectExplorerNode node) =>
        (node.Children ?? []).SelectMany(c => c.Descendants().Prepend(c));
}
