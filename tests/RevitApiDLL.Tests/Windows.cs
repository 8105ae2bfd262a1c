using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using RevitApiDLL.SectionMapping.Interfaces;
using Form = System.Windows.Forms.Form;

namespace RevitApiDLL.Tests;

/// <summary>Drives the add-in's windows, which show modally on the test's thread, from a timer.</summary>
internal static class Windows
{
    /// <summary>
    /// Answers the first visible window of this thread that matches, once it shows; a failed answer cancels the window
    /// and is thrown again when the answer is disposed.
    /// </summary>
    internal static IDisposable Answer(Func<Form, bool> match, Action<Form> answer) => new Answerer(match, answer);

    /// <summary>
    /// Matches by type, so a subclass of T is answered too.
    /// </summary>
    internal static IDisposable Answer<T>(Action<T> answer) where T : Form => new Answerer(f => f is T, f => answer((T)f));

    internal static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

    private sealed class Answerer : IDisposable
    {
        private readonly System.Windows.Forms.Timer FTimer = new System.Windows.Forms.Timer { Interval = 50 };
        private Exception FError;

        internal Answerer(Func<Form, bool> match, Action<Form> answer)
        {
            FTimer.Tick += (_, _) =>
            {
                // Only windows owned by this thread that are already shown can match; a form built
                // but not yet shown waits for a later tick.
                var window = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => !f.InvokeRequired && f.Visible && match(f));
                if (window == null)
                    return;
                // Stopped before answering, so each answerer answers once, even if the answer
                // opens another modal window.
                FTimer.Stop();
                try
                {
                    answer(window);
                }
                catch (Exception e)
                {
                    // Kept instead of thrown, because throwing here would surface inside the modal
                    // loop rather than in the test.
                    FError = e;
                    // the mapping window refuses Close()
                    if (window is ISectionMappingView view)
                        view.CloseView(DialogResult.Cancel);
                    else
                        window.Close();
                }
            };
            FTimer.Start();
        }

        public void Dispose()
        {
            // The timer stops even if no window ever matched; only a failed answer throws, with
            // its original stack.
            FTimer.Dispose();
            if (FError != null)
                ExceptionDispatchInfo.Capture(FError).Throw();
        }
    }
}
