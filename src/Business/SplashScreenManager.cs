/*
 * Picks a random splash entry for a language as a coroutine. The download and filtering run on a
 * ThreadedMethod while the coroutine yields once per frame until the WaitThreadOver enumerator
 * ends; then it picks an entry on the coroutine's side and passes it to onCompleted.
 */
namespace Assets.Scripts.Business
{
    public class SplashScreenManager
    {
        public SplashScreenManager()
        {
        }
        
        public static System.Collections.IEnumerator GetRandomUrl(System.Globalization.CultureInfo culture, System.Action<string> onCompleted)
        {
            // With no internet, onCompleted gets null at once; a later failure (a null download,
            // an exception or no matching lines) ends without calling onCompleted at all.
            if (!RenvetecBusiness.Instance.IsInternetActive)
            {
                if (onCompleted != null)
                {
                    onCompleted(null);
                }

                yield break;
            }

            string[] entries = null;
            // The worker writes entries through the closure, and the coroutine reads it only after
            // the wait has ended.
            Assets.Scripts.Helpers.ThreadedMethod threaded = new Assets.Scripts.Helpers.ThreadedMethod(new System.Action(() =>
            {
                try
                {
                    // Lines are matched by the two-letter language code and a hyphen, so French
                    // gives "fr-"; if none match, lines starting with "en-" are used, and any
                    // exception leaves entries null.
                    string startWith = culture.TwoLetterISOLanguageName.ToLowerInvariant() + "-";
                    string url = "http://cloud.example/splash/list.txt";
                    Assets.Scripts.Helpers.WebRequestHelper webRequest = new Assets.Scripts.Helpers.WebRequestHelper();
                    string content = webRequest.GetStringUtf8(url, null, null, 30000, null, null);
                    if (content == null)
                    {
                        return;
                    }

                    // Splitting on both '\r' and '\n' with RemoveEmptyEntries handles either line
                    // ending and drops blank lines.
                    string[] lines = content.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
                    entries = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(lines, line => line.StartsWith(startWith)));
                    if (entries.Length == 0)
                    {
                        entries = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(lines, line => line.StartsWith("en-")));
                    }
                }
                catch
                {
                    entries = null;
                }
            }), null);

            System.Collections.IEnumerator waiter = threaded.WaitThreadOver();
            while (waiter.MoveNext())
            {
                yield return null;
            }

            if (entries == null || entries.Length == 0)
            {
                yield break;
            }

            // Random.Range with int bounds excludes the upper one, so three entries give an index
            // of 0, 1 or 2.
            int randomIndex = UnityEngine.Random.Range(0, entries.Length);
            if (onCompleted != null)
            {
                onCompleted(entries[randomIndex]);
            }
        }
    }
}
