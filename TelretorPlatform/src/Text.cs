using System;

namespace Telretor.Entities {
    /// <summary>
    /// A node that writes into its UnityEngine.UI.Text: SetData through the format string, or
    /// SetText as is.
    /// </summary>
    public class Text : Node {
        public string format = "{0}";

        public void SetData<T>(T[] data) {
            object[] values = new object[data.Length];
            Array.Copy(data, values, data.Length);
            SetText(string.Format(string.IsNullOrEmpty(format) ? "{0}" : format, values));
        }
        public void SetText(string text) {
            UnityEngine.UI.Text label = GetComponent<UnityEngine.UI.Text>();
            if (label) {
                label.text = text;
            }
        }
    }
}
