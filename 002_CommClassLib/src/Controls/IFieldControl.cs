/*
 * Defines the contract for WinForms field controls bound to an IValueFacade Source. It covers
 * reading and writing the value, direct get and set, size and position with a Repos hook, and
 * visibility with change events. It also covers enabled and read-only marking, each offered as a
 * bool setter plus separate mark and unmark forms. Two derived interfaces cover a grouped array of
 * fields and a single labelled value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using CommClassLib.Utils;
using System.Security.Permissions;

namespace CommClassLib.Controls
{
    public interface IFieldControl
    {
        IValueFacade Source { get; set; }
        string Text { get; set; }

        object Read();
        object Read(out bool result, out object[] output);
        void Write();

        event EventHandler Writing;
        void AcceptChanges();
        List<object> Args { get; }

        object GetValue();
        string GetValueStr();
        void SetValue(object v);

        Color BackColor { get; set; }

        #region Dimension and posstion members

        int Width { get; set; }
        int Height { get; set; }

        Point Location { get; set; }

        event EventHandler SizeChanged;
        void Repos();
        #endregion

        #region Visibility members
           
        bool Visible { get; }
        bool Hidden { get; }

        event EventHandler VisibleChanged;
        event EventHandler HiddenChanged;

        void Hide();
        void Show();

        #endregion

        #region Marking members

        void MarkEnabled( bool v );
        void MarkEnabled();
        void UnmarkEnabled();

        void MarkReadonly( bool v );
        void MarkReadonly();
        void UnmarkReadonly();

        #endregion
    }
    /// <summary>
    /// Adds a Header value control and the list of child fields it groups.
    /// </summary>
    public interface IFieldControlArray : IFieldControl
    {
        IFieldControlValue Header { get; }
        List<IFieldControl> Fields { get; }     
    }
    /// <summary>
    /// Exposes the Label and the Control element behind a single value.
    /// </summary>
    public interface IFieldControlValue : IFieldControl
    {
        Label Label { get; }
        Control Element { get; }    
    }

}
