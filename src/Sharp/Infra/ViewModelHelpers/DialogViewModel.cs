/*
 * Holds what a dialog shows and returns. Title, icon, buttons and an optional object to edit are
 * fixed at construction. Text, a progress maximum and current value, and the chosen result raise
 * change notifications through SetProperty, so a bound view can update while the dialog is open.
 */
using System.Windows;


using Sharp.Infra.Common;


namespace Sharp.Infra.ViewModelHelpers
{


    public class DialogViewModel : BindableBase

    {
        private MessageBoxResult _result;
        private string text;
        protected int _progressMax;
        protected int _progressValue;

        public DialogViewModel(string title = null, string text = null, MessageBoxImage type = MessageBoxImage.None, object objectToEdit = null, MessageBoxButton resultOptions = MessageBoxButton.OK)
        {
            Title = title;
            Text = text;
            Type = type;
            ObjectToEdit = objectToEdit;
            ResultOptions = resultOptions;


        }

        public string Title { get; }

        public string Text { get => text; set { SetProperty(ref text, value); } }


        public int MaxProgress { get => _progressMax; set { SetProperty(ref _progressMax, value); } }
        public int CurrentProgress { get => _progressValue; set { SetProperty(ref _progressValue, value); } }

        public MessageBoxImage Type { get; }




        public object ObjectToEdit { get; }
        public MessageBoxButton ResultOptions { get; }

        /// <summary>
        /// Stays MessageBoxResult.None, the enum's default, until something sets it.
        /// </summary>
        public MessageBoxResult Result { get { return _result; } set { SetProperty(ref _result, value); } }
    }


}
