/*
 * Carries one URL string as an event's payload.
 */
using System;

namespace EldeTor.Browser.Forms
{
    public class SelectedUrlEventArgs : EventArgs
    {
        public SelectedUrlEventArgs(string url)
        {
            this.Url = url;
        }

        public string Url { get; set; }
    }
}
