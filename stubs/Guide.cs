// Stand-in for the phone's system dialogs and store (Microsoft.Xna.Framework.GamerServices.Guide),
// which MonoGame DesktopGL does not have. The terminal stands in for the phone's dialogs: the
// dialog is written to standard output and one line is read from standard input on a worker
// thread, so the game keeps running. The store always answers unpaid (trial).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None
    }

    public static class Guide
    {
        /// <summary>
        /// The store's answer. There is no store here, so the game is always unpaid; only a
        /// test's own call sets it otherwise.
        /// </summary>
        public static bool IsTrialMode { get; set; } = true;

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            string[] buttonTexts = buttons.ToArray();
            Console.WriteLine(title);
            Console.WriteLine(text);
            for (int i = 0; i < buttonTexts.Length; i++)
            {
                Console.WriteLine((i + 1) + ") " + buttonTexts[i]);
            }
            return ReadLineAsync(line =>
            {
                int choice;
                if (int.TryParse(line, out choice) && choice >= 1 && choice <= buttonTexts.Length)
                {
                    return (int?)(choice - 1);
                }
                return null;
            }, callback, state);
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((Task<object>)result).Result;
        }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description,
            string defaultText, AsyncCallback callback, object state)
        {
            Console.WriteLine(title);
            Console.WriteLine(description);
            Console.WriteLine("[" + defaultText + "]");
            return ReadLineAsync(line => line == null ? null : (line.Length == 0 ? defaultText : line), callback, state);
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return (string)((Task<object>)result).Result;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("The store is not reachable here; the game stays in trial mode.");
        }

        /// <summary>
        /// Reads one line of standard input on a worker thread; null where input is closed, as
        /// the phone's Back would answer the dialog.
        /// </summary>
        private static Task<object> ReadLineAsync(Func<string, object> answer, AsyncCallback callback, object state)
        {
            TaskCompletionSource<object> completion = new TaskCompletionSource<object>(state);
            Task.Run(() =>
            {
                string line = null;
                try
                {
                    line = Console.In.ReadLine();
                }
                catch (Exception)
                {
                }
                completion.SetResult(answer(line == null ? null : line.Trim()));
                if (callback != null)
                {
                    callback(completion.Task);
                }
            });
            return completion.Task;
        }
    }
}
