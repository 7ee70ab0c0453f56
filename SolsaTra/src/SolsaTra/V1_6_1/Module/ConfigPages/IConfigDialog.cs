/*
 * Dialog contract that hosts IConfigPage instances and addresses each page by its string ID to
 * activate it or set its visibility, title, image, modified flag and validity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace SolsaTra.V1_6_1.Module.ConfigPages
{
    public interface IConfigDialog
    {
        IEnumerable<IConfigPage> Pages { get; }

        void ActivatePage(string pageID);

        void SetPageVisibility(string pageID, bool visible);
        void SetPageTitle(string pageID, string title);
        void SetPageImage(string pageID, Image image);
        void SetPageModified(string pageID, bool modified);
        void SetPageValidity(string pageID, bool isValid);

        /// <summary>
        /// Save uses CancelEventHandler, so a handler can set Cancel on the event args to stop the
        /// save.
        /// </summary>
        event CancelEventHandler Save;
        event EventHandler Cancel;
    }
}
