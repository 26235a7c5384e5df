/*
 * Wraps a file's text in an editor that follows the line-number, font and font-size settings. It
 * tracks unsaved changes by the undo stack's original-file mark, which saving moves to the current
 * text.
 */
using System.Windows.Input;
using Avalonia.Media;
using AvaloniaEdit;
using AvaloniaEdit.Document;
using CommunityToolkit.Mvvm.Input;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;

namespace SelvoTix.Core.ViewModels.DockViews;

/// <summary>An editor document of a file.</summary>
public class EditViewModel : ExtendedDocument
{
    public EditViewModel(string fullPath, string text, ISettingsService settings) : base(fullPath, Path.GetFileName(fullPath))
    {
        FullPath = fullPath;
        Editor = new TextEditor { Document = new TextDocument(text) };
        settings.GetSettingObservable<bool>("Editor.ShowLineNumbers").Subscribe(show => Editor.ShowLineNumbers = show);
        // A null font setting keeps the editor's current font.
        settings.GetSettingObservable<string>("Editor.FontFamily").Subscribe(font => { if (font != null) Editor.FontFamily = new FontFamily(font); });
        settings.GetSettingObservable<double>("Editor.FontSize").Subscribe(size => Editor.FontSize = size);
        // Starts with an empty undo history, so the loaded text counts as the original and IsDirty
        // starts false.
        Editor.Document.UndoStack.ClearAll();
        Undo = new RelayCommand(() => Editor.Undo());
        Redo = new RelayCommand(() => Editor.Redo());
        // Tells the main window that the caret moved.
        Editor.TextArea.Caret.PositionChanged += (_, _) => OnPropertyChanged(nameof(Editor));
    }

    public TextEditor Editor { get; }

    public override ICommand Undo { get; }

    public override ICommand Redo { get; }

    /// <summary>
    /// Undoing back to the saved state makes it false again.
    /// </summary>
    public bool IsDirty => !Editor.Document.UndoStack.IsOriginalFile;

    public void Save()
    {
        File.WriteAllText(FullPath!, Editor.Text);
        // Moves the original-file mark, so IsDirty turns false until the next edit.
        Editor.Document.UndoStack.MarkAsOriginalFile();
    }

    public void GoToLine(int line)
    {
        Editor.TextArea.Caret.Location = new TextLocation(Math.Min(line, Editor.Document.LineCount), 1);
        Editor.ScrollToLine(line);
    }
}
