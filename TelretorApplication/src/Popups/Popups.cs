using System;
using System.Collections;
using System.IO;
using Telretor.Application.Entities;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Popups
{
    /// <summary>
    /// A popup is shown by creating its node and hidden by destroying it; the action runs once
    /// that is done.
    /// </summary>
    public class Popup : Entity
    {
        public virtual void Show(Action action = null)
        {
            Create();
            if (action != null) action();
        }

        public virtual void Hide(Action action = null)
        {
            Destroy();
            if (action != null) action();
        }
    }

    public class Notification : Popup
    {
    }

    /// <summary>
    /// Covers a wait: a song download, or a message that is shown and passed on at once.
    /// </summary>
    public class Process : Popup
    {
        public enum Type { NONE, DOWNLOAD, PROMOTION }

        [Header("Process references")]
        public Text text;

        /// <summary>
        /// Downloads url into persistentDataPath and reports (true, path) with the popup still
        /// shown, or hides and reports (false, null).
        /// </summary>
        public virtual void Show(Process.Type type, Action<bool, string> action, int id, string url)
        {
            Show();
            text.SetText(type.ToString());
            StartCoroutine(Download(action, id, url));
        }

        public virtual void Show(Process.Type type, Action<bool> action, string text)
        {
            Show();
            this.text.SetText(text);
            Hide(() => action(true));
        }

        protected virtual IEnumerator Download(Action<bool, string> action, int id, string url)
        {
            WWW request = new WWW(url);
            yield return request;

            string path = null;
            if (string.IsNullOrEmpty(request.error))
            {
                try
                {
                    path = Path.Combine(UnityEngine.Application.persistentDataPath, id + Path.GetExtension(url));
                    File.WriteAllBytes(path, request.bytes);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    path = null;
                }
            }

            if (path != null)
            {
                action(true, path);
            }
            else
            {
                Hide(() => action(false, null));
            }
        }
    }
}
