namespace MilaTro.Engine.PrileNor.Services.Search.GEO
{
    /// <summary>
    /// The regulation text that the regulations window shows in its browser.
    /// </summary>
    public class MainWindowViewModel
    {
        public string MyHtml { get; set; }
    }
}
