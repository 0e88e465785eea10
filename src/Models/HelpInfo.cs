/*
 * Bindable help panel state: a visibility flag and the text shown, both set through SetProperty.
 */
using At2Tools.Data;

namespace TelneVia.Ens16xDashboard.Models
{
    public class HelpInfo : BindableBase
    {
        private bool showHelp;
        public bool ShowHelp
        {
            get => showHelp;
            set => SetProperty(ref showHelp, value);
        }

        private string text;
        public string Text
        {
            get => text;
            set => SetProperty(ref text, value);
        }
    }
}
