namespace DranoNoDocView
{
    /// <summary>
    /// Ids of the application's own commands. Two generations of names are in use; an alias
    /// names the same command as the one it is set to.
    /// </summary>
    public enum FrameworkControl
    {
        EditCut,
        EditCopy,
        EditPaste,
        EditUndo,
        EditRedo,
        FileSave,
        FileSaveAs,
        FilePrint,
        Close,
        Find,
        FindNext,
        SelectAll,
        Help,
        HelpAbout,
        Panel,
        TemplateSave,
        TraceDataFlow,

        Cut = EditCut,
        Copy = EditCopy,
        Paste = EditPaste,
        Undo = EditUndo,
        Redo = EditRedo,
        Save = FileSave,
        SaveAs = FileSaveAs,
        Print = FilePrint
    }
}
