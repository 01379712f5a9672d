using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;

namespace ValvoTec
{
    /// <summary>
    /// Short forms of the program's message box, under the program's title: a plain note and an
    /// error.
    /// </summary>
    public static class MessageUtil
    {
        public static MMMessageBoxResult ShowBox(string text)
        {
            return MMMessageBox.Show(text, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.None);
        }

        public static MMMessageBoxResult ShowError(string text)
        {
            return MMMessageBox.Show(text, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
        }

        public static MMMessageBoxResult ShowErrorMessage(string text)
        {
            return ShowError(text);
        }
    }
}
