/*
 * A list-view control that shows log events, colored by level with the newest on top, plus a
 * helper class for building list-view columns and rows. The constructor registers the control as a
 * sink with LOG. Events that arrive before the control loads are buffered in a queue. OnLoad
 * drains that queue and sets it to null, and from then on each event is posted to the UI thread
 * through BeginInvoke. The Show Events checkbox and the level combo box filter events before they
 * are queued or posted.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using ADL.Diagnostics;

namespace rtehost
{
    // ====================================================================
    // EVENT LOG VIEWER CONTROL
    // ====================================================================

    public class EventLogViewer : UserControl, IEventLogEventSink, IEventLogEventSource
    {
        // ================================================================
        // DELEGATES
        // ================================================================

        private delegate void ProcessEventCallback(EventLogEventData data);

        // ================================================================
        // INTERNALS
        // ================================================================

        private EventLogLevel
            pLevel;

        /// <summary>
        /// Mirrors the Show Events checkbox; while false, incoming events are dropped outright, not
        /// buffered, so they never appear later.
        /// </summary>
        private bool
            pEnabled;

        /// <summary>
        /// A non-null queue means the control has not loaded yet; ProcessEventQueue sets it to
        /// null, and that null is what switches NotifyEventRaised to the BeginInvoke path, always
        /// read and written under lock(this).
        /// </summary>
        private Queue<EventLogEventData>
            pEventQueue;

        // ================================================================
        // WIDGETS
        // ================================================================

        private Panel pnlButtons;

        private ListView lvwEntries;
        private Button pClearItemsButton;
        private CheckBox pShowEventsCheckbox;
        private ComboBox pEventLevelComboBox;

        // ================================================================
        // CONSTRUCTOR(S)
        // ================================================================

        public EventLogViewer()
        {
            pEnabled = true;
            pEventQueue = new Queue<EventLogEventData>();
            // Runs before Initialize, so the combo box is still null and the setter only stores
            // the value; InitLevels selects it in the combo afterwards.
            Level = LOG.DefaultLogLevel;

            this.Initialize();

            // Attached only after the widgets exist, because events that arrive later end up in
            // ProcessEvent, which writes to lvwEntries.
            LOG.AttachSink(this);
        }

        public string DisplayName
        {
            get { return "Event Log Viewer"; }
        }

        // ================================================================
        // INITIALIZATION CODE
        // ================================================================

        private void Initialize()
        {
            lvwEntries = new ListViewEx();
            pShowEventsCheckbox = new CheckBox();
            pEventLevelComboBox = new ComboBox();
            pnlButtons = new Panel();
            pClearItemsButton = new Button();
            pShowEventsCheckbox.Checked = true;
            lvwEntries.FullRowSelect = true;
            pnlButtons.Dock = DockStyle.Top;
            lvwEntries.Dock = DockStyle.Fill;
            pClearItemsButton.Dock = DockStyle.Right;
            pEventLevelComboBox.Dock = DockStyle.Left;
            pShowEventsCheckbox.Dock = DockStyle.Left;
            pClearItemsButton.Width = 90;
            pEventLevelComboBox.Width = 90;
            pShowEventsCheckbox.Width = 90;
            pClearItemsButton.Text = "Clear Events";
            pnlButtons.Height = 42;
            pShowEventsCheckbox.Text = "Show Events";
            lvwEntries.View = View.Details;

            pShowEventsCheckbox.CheckedChanged += new EventHandler(HandleShowEventsCheckBoxCheckedChanged);
            pClearItemsButton.Click += new EventHandler(HandleButtonClearClick);
            pEventLevelComboBox.SelectedIndexChanged += new EventHandler(HandleEventLevelComboBoxSelectedIndexChanged);

            pnlButtons.Controls.Add(pEventLevelComboBox);
            pnlButtons.Controls.Add(pShowEventsCheckbox);
            pnlButtons.Controls.Add(pClearItemsButton);

            // Seven titles give indexes 0 to 6, and their order must match the values ProcessEvent
            // passes to CreateItem: blank item text, time, level, source, message, the "[+]" mark,
            // then the first argument.
            ColumnHeader[] columns =
                ListViewUtil.Initialize(lvwEntries, "", "Time Stamp", "Level", "Source", "Message", "", "Arguments");

            ListViewUtil.Initialize(columns[0], 20, HorizontalAlignment.Left);
            ListViewUtil.Initialize(columns[1], 150, HorizontalAlignment.Left);
            ListViewUtil.Initialize(columns[2], 60, HorizontalAlignment.Left);
            ListViewUtil.Initialize(columns[3], 175, HorizontalAlignment.Left);
            ListViewUtil.Initialize(columns[4], 325, HorizontalAlignment.Left);
            // The narrow, centered column holds only the "[+]" marker for events with more than
            // one argument.
            ListViewUtil.Initialize(columns[5], 27, HorizontalAlignment.Center);
            ListViewUtil.Initialize(columns[6], 275, HorizontalAlignment.Left);

            Application.DoEvents();

            // WinForms lays out docked controls from the last added to the first, so pnlButtons
            // takes the top strip before the list fills the rest; in the panel the same rule puts
            // the button at the right and the checkbox left of the combo box.
            this.Controls.Add(lvwEntries);
            this.Controls.Add(pnlButtons);

            // Selecting pLevel here raises SelectedIndexChanged, which writes the same level back
            // through the Level setter.
            InitLevels();

            LOG.Info(this, "Event log viewer activated.");
        }

        // ================================================================
        // METHODS
        // ================================================================

        protected override void OnLoad(EventArgs args)
        {
            // Drains events buffered since construction before Load is raised; a second call would
            // throw, because the queue is null afterwards.
            ProcessEventQueue();
            base.OnLoad(args);
        }

        private void InitLevels()
        {
            Array levels = Enum.GetValues(typeof(EventLogLevel));

            for (int i = 0; i < levels.Length; i++)
            {
                // The combo box holds the enum values themselves, so the handler can cast
                // SelectedItem straight back to EventLogLevel.
                pEventLevelComboBox.Items.Add(levels.GetValue(i));
            }

            pEventLevelComboBox.SelectedItem = pLevel;
        }

        // ================================================================
        // PROPERTIES
        // ================================================================

        public EventLogLevel Level
        {
            get { return pLevel; }
            set
            {
                pLevel = value;

                // The setter also runs from the constructor before Initialize creates the combo
                // box. Setting SelectedItem can raise SelectedIndexChanged, which calls this
                // setter again, but the index is then unchanged, so it does not loop.
                if (pEventLevelComboBox != null)
                {
                    pEventLevelComboBox.SelectedItem = pLevel;
                }
            }
        }

        // ================================================================
        // INCOMING MESSAGE HANDLING
        // ================================================================

        void IEventLogEventSink.NotifyEventRaised(EventLogEventData data)
        {
            if (!pEnabled)
            {
                return;
            }

            // Compares the enum's numeric values; an event whose level is numerically below the
            // selected level is discarded.
            if (data.Level < Level)
            {
                return;
            }

            // Shares the lock with ProcessEventQueue, so an event cannot be enqueued after the
            // queue has been drained and set to null.
            lock (this)
            {
                if (pEventQueue == null)
                {
                    ProcessEventCallback callback =
                        new ProcessEventCallback(ProcessEvent);

                    // BeginInvoke posts ProcessEvent to the control's UI thread without waiting,
                    // so the sink may be called from any thread; it needs the control's window
                    // handle.
                    this.BeginInvoke(callback, new object[] { data });
                }
                else
                {
                    // Before load, events keep their arrival order, and ProcessEvent's
                    // insert-at-top leaves the newest first.
                    pEventQueue.Enqueue(data);
                }
            }
        }

        private void ProcessEventQueue()
        {
            lock (this)
            {
                if (pEventQueue == null)
                {
                    // Reached only if the queue has already been drained, for example by a second
                    // OnLoad.
                    throw new ApplicationException("The event queue is null.");
                }

                if (pEventQueue.Count > 0)
                {
                    try
                    {
                        while (pEventQueue.Count > 0)
                        {
                            ProcessEvent(pEventQueue.Dequeue());
                        }

                        Application.DoEvents();
                    }
                    catch (Exception e)
                    {
                        // An exception stops the draining; the events still queued are lost,
                        // because the queue is set to null below anyway.
                        Console.WriteLine("An exception occurred while inserting an event.");
                        Console.WriteLine();
                        Console.WriteLine(e.ToString());
                    }
                }

                // Done even after a failure, so later events always take the BeginInvoke path.
                pEventQueue = null;
            }
        }

        private void ProcessEvent(EventLogEventData data)
        {
            EventLogLevel level = data.Level;
            DateTime time = data.TimeStamp;
            string source = data.CreatorName;
            string text = data.Message;
            string[] arguments = data.Arguments;

            Color foreColor;
            Color backColor;

            // Levels without a case, if any, fall back to black text on white.
            switch (level)
            {
                case EventLogLevel.Debug:
                    foreColor = Color.Black;
                    backColor = Color.PaleGreen;
                    break;

                case EventLogLevel.Info:
                    foreColor = Color.White;
                    backColor = Color.Green;
                    break;

                case EventLogLevel.Warn:
                    foreColor = Color.Black;
                    backColor = Color.LightYellow;
                    break;

                case EventLogLevel.Error:
                    foreColor = Color.White;
                    backColor = Color.Red;
                    break;

                case EventLogLevel.Fatal:
                    foreColor = Color.Yellow;
                    backColor = Color.DarkRed;
                    break;

                default:
                    foreColor = Color.Black;
                    backColor = Color.White;
                    break;
            }

            // An image index of -1 means the row shows no image.
            int imageIndex = -1;
            string argMark = null;
            string argDisp = null;

            // Only the first argument is shown; "[+]" marks more than one. For example, {"a","b"}
            // gives "[+]" and "a", {"a"} gives no mark and "a", and a null or empty array leaves
            // both cells blank.
            if (arguments != null)
            {
                int count = arguments.Length;

                if (count > 0)
                {
                    argDisp = arguments[0].ToString();

                    if (count > 1)
                    {
                        argMark = "[+]";
                    }
                }
            }

            // This resolves to the object-params overload, so the level appears as its enum name
            // and a null mark or argument becomes an empty sub-item. The format gives, for
            // example, "03-07-24 14:05:09.1234", with four fractional-second digits.
            ListViewItem item = ListViewUtil.CreateItem(
                "",
                imageIndex,
                time.ToString("MM-dd-yy HH:mm:ss.ffff"),
                level,
                source,
                text,
                argMark,
                argDisp);

            item.BackColor = backColor;
            item.ForeColor = foreColor;
            // Tag keeps the whole event, including arguments beyond the first that the row does
            // not show.
            item.Tag = data;

            // Inserting at index 0 keeps the newest event at the top.
            lvwEntries.Items.Insert(0, item);
        }

        // ================================================================
        // EVENT HANDLING
        // ================================================================

        public void Clear()
        {
            lvwEntries.Items.Clear();
        }

        private void HandleButtonClearClick(Object sender, EventArgs args)
        {
            lvwEntries.Items.Clear();
        }

        private void HandleEventLevelComboBoxSelectedIndexChanged(Object sender, EventArgs args)
        {
            Level = (EventLogLevel)pEventLevelComboBox.SelectedItem;
        }

        private void HandleShowEventsCheckBoxCheckedChanged(Object sender, EventArgs args)
        {
            pEnabled = pShowEventsCheckbox.Checked;
        }
    }

    // ========================================================================
    // OTHER HELPER CLASSES
    // ========================================================================

    public class ListViewUtil
    {
        #region Initialization Methods

        /// <summary>
        /// Creates one header per title, in order, and appends them after any existing columns; the
        /// returned array lets callers set widths by index.
        /// </summary>
        public static ColumnHeader[] Initialize(ListView view, params string[] columnTitles)
        {
            List<ColumnHeader> columns = new List<ColumnHeader>();

            int count = columnTitles.Length;

            ColumnHeader col;

            for (int i = 0; i < count; i++)
            {
                col = new ColumnHeader();
                col.Text = columnTitles[i];
                columns.Add(col);
            }

            ColumnHeader[] cols = columns.ToArray();
            view.Columns.AddRange(cols);

            return cols;
        }

        /// <summary>
        /// Uses left alignment by default.
        /// </summary>
        public static void Initialize(ColumnHeader column, int width)
        {
            Initialize(column, width, HorizontalAlignment.Left);
        }

        public static void Initialize(ColumnHeader column, int width, HorizontalAlignment alignment)
        {
            column.Width = width;
            column.TextAlign = alignment;
        }

        #endregion Initialization Methods

        #region Item Methods

        /// <summary>
        /// Builds an item with only its first cell filled.
        /// </summary>
        public static ListViewItem CreateItem(string text, int imageIndex)
        {
            ListViewItem item = new ListViewItem(text);
            item.ImageIndex = imageIndex;

            return item;
        }

        /// <summary>
        /// The first value becomes the item text and the rest become sub-items, with image index 0;
        /// for example, {"a","b","c"} gives the text "a" and the sub-items "b" and "c". A null or
        /// empty array throws.
        /// </summary>
        public static ListViewItem CreateItem(params string[] values)
        {
            if (values == null)
            {
                throw new ApplicationException("The provided values array was null.");
            }

            int count = values.Length;

            if (count == 0)
            {
                throw new ApplicationException("The provided values array was empty.");
            }

            count--;
            string[] restValues = new string[count];
            Array.Copy(values, 1, restValues, 0, count);

            // The rest array is passed as the params array itself, so each string becomes one
            // sub-item.
            return CreateItem(values[0], 0, (object[])restValues);
        }

        public static ListViewItem CreateItem(string text, int imageIndex, params object[] values)
        {
            ListViewItem item = CreateItem(text, imageIndex);

            // A null values array adds no sub-items, while each null element becomes an empty
            // string so the later columns stay aligned.
            if (values != null)
            {
                List<string> items = new List<string>();

                foreach (object value in values)
                {
                    if (value == null)
                    {
                        items.Add(string.Empty);
                    }
                    else
                    {
                        items.Add(value.ToString());
                    }
                }

                item.SubItems.AddRange(items.ToArray());
            }

            return item;
        }

        #endregion Item Methods

        #region View Helpers

        /// <summary>
        /// Cycles Details, LargeIcon, SmallIcon, List, Tile, then back to Details, with layout
        /// suspended while the view changes.
        /// </summary>
        public static void RotateView(ListView view)
        {
            view.SuspendLayout();

            View lvView = view.View;

            switch (lvView)
            {
                case View.Details:
                    lvView = View.LargeIcon;
                    break;

                case View.LargeIcon:
                    lvView = View.SmallIcon;
                    break;

                case View.SmallIcon:
                    lvView = View.List;
                    break;

                case View.List:
                    lvView = View.Tile;
                    break;

                case View.Tile:
                    lvView = View.Details;
                    break;
            }

            view.View = lvView;
            view.ResumeLayout();
        }

        public static ListViewItem[] GetSelectedItems(ListView view)
        {
            // Copies the selection into a typed array, a snapshot that does not follow later
            // selection changes.
            ArrayList items = new ArrayList(view.SelectedItems);
            return (ListViewItem[])items.ToArray(typeof(ListViewItem));
        }

        public static ListViewItem GetFirstSelectedItem(ListView view)
        {
            // Returns null when nothing is selected.
            if (view.SelectedItems.Count > 0)
            {
                return view.SelectedItems[0];
            }

            return null;
        }

        #endregion View Helpers
    }
}
