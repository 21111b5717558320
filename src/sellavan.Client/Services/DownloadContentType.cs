namespace sellavan.Client.Services {
    /// <summary>
    /// The content type a downloaded file is given; none leaves it to the browser.
    /// </summary>
    public enum DownloadContentType {
        none,
        excel,
        pdf
    }
}
