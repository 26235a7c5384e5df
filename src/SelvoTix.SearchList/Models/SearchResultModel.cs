using SelvoTix.Essentials.Models;

namespace SelvoTix.SearchList.Models;

/// <summary>A line that matches: the text before the match, the match and the text after it.</summary>
public class SearchResultModel(IProjectRoot project, IProjectFile file, int line, string descriptionLeft, string descriptionMid,
    string descriptionRight)
{
    public IProjectRoot Project { get; } = project;

    public IProjectFile File { get; } = file;

    public int Line { get; } = line;

    public string DescriptionLeft { get; } = descriptionLeft;

    public string DescriptionMid { get; } = descriptionMid;

    public string DescriptionRight { get; } = descriptionRight;

    public string Description => DescriptionLeft + DescriptionMid + DescriptionRight;
}
