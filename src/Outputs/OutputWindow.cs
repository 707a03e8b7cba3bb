/*
 * A WPF window that shows command output in a read-only text box above a Close button, and refuses
 * to close until AllowClose or Close(Action) has been called. Every change to the window is queued
 * on its Dispatcher through BeginInvoke. Line writing and buffering are handed to an inner
 * TextOutput, whose writer appends each line and scrolls to the end.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Oblatix.ManicTime.Mtc.Outputs
{
    /// <summary>
    /// A window showing the output lines, which can be closed only once the command allows it.
    /// </summary>
    public class OutputWindow : Window, IOutput
    {
        private readonly TextBox _textBox = new TextBox { IsReadOnly = true, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        private readonly Button _closeButton = new Button { Content = "Close", IsEnabled = false };
        private readonly TextOutput _textOutput;
        /// <summary>
        /// Read by OnClosing: while this is false every close is cancelled, including a close from
        /// the title bar's close box.
        /// </summary>
        private bool _canClose;
        private Action _afterClose;

        public OutputWindow()
        {
            Title = "mtc";
            Width = 700;
            Height = 450;

            var panel = new DockPanel();
            DockPanel.SetDock(_closeButton, Dock.Bottom);
            panel.Children.Add(_closeButton);
            // Added last, the text box fills the space the docked button leaves.
            panel.Children.Add(_textBox);
            Content = panel;

            // Close here is Window.Close, which still passes through OnClosing.
            _closeButton.Click += (sender, e) => Close();

            // Commands write from a worker task, so each line goes through the Dispatcher.
            _textOutput = new TextOutput(text => BeginInvoke(() =>
                                                                 {
                                                                     _textBox.AppendText(text + Environment.NewLine);
                                                                     _textBox.ScrollToEnd();
                                                                 }));
        }

        public void SetTitle(string title)
        {
            BeginInvoke(() => Title = title);
        }

        /// <summary>
        /// Enables the Close button; afterClose, which may be null, runs once the window is closed.
        /// </summary>
        public void AllowClose(Action afterClose)
        {
            BeginInvoke(() =>
                            {
                                _afterClose = afterClose;
                                _canClose = true;
                                _closeButton.IsEnabled = true;
                            });
        }

        public void Close(Action afterClose)
        {
            AllowClose(afterClose);
            // Both actions go into the Dispatcher queue in this order, so _canClose is already
            // true when Close runs. Otherwise OnClosing would cancel the close.
            BeginInvoke(Close);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = !_canClose;
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Runs only after the window has really closed; a null afterClose is skipped.
            if(_afterClose != null)
                _afterClose();
        }

        public void WriteLine(string format, params object[] args)
        {
            _textOutput.WriteLine(format, args);
        }

        public void StartBuffer()
        {
            _textOutput.StartBuffer();
        }

        public void FlushBuffer()
        {
            _textOutput.FlushBuffer();
        }

        /// <summary>
        /// Has no effect on this window.
        /// </summary>
        public void SetConsoleMode(bool consoleMode)
        {
        }

        private void BeginInvoke(Action action)
        {
            Dispatcher.BeginInvoke(action);
        }
    }
}
