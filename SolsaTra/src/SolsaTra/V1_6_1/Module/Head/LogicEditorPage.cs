namespace SolsaTra.V1_6_1.Module.Head
{
    /// <summary>A page of the logic editor.</summary>
    public class LogicEditorPage
    {
        public string PageID { get; set; }

        public string Title { get; set; }
    }
}
