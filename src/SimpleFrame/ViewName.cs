namespace SimpleFrame
{
    /// <summary>
    /// One member for each view; the name is also the view's class and object name.
    /// </summary>
    public enum ViewName
    {
        PvrCameraView,
        MenuView,
        AreaView,
        NoticeView,
        OutView,
        Video_PanelView,
        Live_PanelView,
        Special_PanelView,
        AreaSpecialView,
        SpecialDetails_PanelView,
        SpecialDetailsVideoView,
        SpecialDetailsLiveView,
        HistoricalRecordsView,
        HistoricalVideoView,
        HistoricalLiveView,
        MyConcernsView,
        MyMessageView,
        LoginView,
        SecondLoginView,
        LoginSuccessfulView,
        PromptLogin_View,
        PayToWatchView,
        VideoKeyView,
        VideoPlayerView,
        SearchView,
        HelpView,
        WifiInterruptView,
    }
}
