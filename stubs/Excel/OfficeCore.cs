// Stand-in for Microsoft Office's command bars (Microsoft.Office.Core), which come with Excel: the bars,
// their buttons and popups as plain objects that a host shows; Execute raises a button's Click.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum MsoControlType { msoControlButton, msoControlPopup }

    public enum MsoButtonStyle { msoButtonAutomatic, msoButtonIcon, msoButtonCaption, msoButtonIconAndCaption }

    public enum MsoBarPosition { msoBarLeft, msoBarTop, msoBarRight, msoBarBottom, msoBarFloating }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    /// <summary>
    /// The application's command bars, found by name.
    /// </summary>
    public class CommandBars : IEnumerable
    {
        internal List<CommandBar> bars = new List<CommandBar>();

        public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
        {
            string name = Name as string ?? "";
            foreach (CommandBar bar in bars)
                if (bar.Name == name)
                    throw new ArgumentException("A command bar named '" + name + "' already exists.");
            CommandBar added = new CommandBar(this, name);
            if (Position is MsoBarPosition)
                added.Position = (MsoBarPosition)Position;
            bars.Add(added);
            return added;
        }

        public CommandBar this[object Index]
        {
            get
            {
                foreach (CommandBar bar in bars)
                    if (bar.Name == (string)Index)
                        return bar;
                throw new ArgumentException("No command bar named '" + Index + "'.");
            }
        }

        public IEnumerator GetEnumerator() { return bars.ToArray().GetEnumerator(); }
    }

    /// <summary>
    /// A bar, hidden until made visible; Left and Top count for a floating bar.
    /// </summary>
    public class CommandBar
    {
        CommandBars owner;

        internal CommandBar(CommandBars owner, string name)
        {
            this.owner = owner;
            Name = name;
            Controls = new CommandBarControls();
            Position = MsoBarPosition.msoBarTop;
        }

        public string Name { get; set; }
        public CommandBarControls Controls { get; private set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public MsoBarPosition Position { get; set; }
        public int RowIndex { get; set; }
        public bool Visible { get; set; }

        public void Delete()
        {
            owner.bars.Remove(this);
        }
    }

    public class CommandBarControls : IEnumerable
    {
        internal List<CommandBarControl> controls = new List<CommandBarControl>();

        /// <summary>
        /// Adds a button or a popup at the end.
        /// </summary>
        public CommandBarControl Add(MsoControlType Type, object Id, object Parameter, object Before, object Temporary)
        {
            CommandBarControl control;
            if (Type == MsoControlType.msoControlPopup)
                control = new CommandBarPopup();
            else
                control = new CommandBarButton();
            control.parent = this;
            controls.Add(control);
            return control;
        }

        public IEnumerator GetEnumerator() { return controls.ToArray().GetEnumerator(); }
    }

    public class CommandBarControl
    {
        internal CommandBarControls parent;

        public string Caption { get; set; }

        public void Delete(object Temporary)
        {
            parent.controls.Remove(this);
        }
    }

    public class CommandBarButton : CommandBarControl
    {
        public MsoButtonStyle Style { get; set; }
        public object Picture { get; set; }
        public object Mask { get; set; }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        /// <summary>
        /// Does what a click on the button does: raises Click. As through Office's COM event sinks, a
        /// handler's failure goes no further than the error output.
        /// </summary>
        public void Execute()
        {
            bool cancelDefault = false;
            try
            {
                if (Click != null)
                    Click(this, ref cancelDefault);
            }
            catch (Exception exc)
            {
                Console.Error.WriteLine(exc);
            }
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        public CommandBarControls Controls { get; private set; }

        public CommandBarPopup()
        {
            Controls = new CommandBarControls();
        }
    }
}
