/*
 * A virtual-mode list view that shows either single AlignItems or AlignPairs, chosen by ViewPairs.
 * Items live in singleItems and pairsItems, and the add and remove methods only change those
 * lists. FinalizeItemsUpdate then sorts the active list, pushes its count to the control and
 * resizes the columns. OnRetrieveVirtualItem builds each visible row on demand, formatting items
 * with the reference style set for them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using XlDiffTypes.TaskSettings;

using XlDiffLib.Tools;
using Excel = Microsoft.Office.Interop.Excel;

namespace XlDiffLib.Wizard
{
    public class AlItemsList : ListView
    {
        #region Interfaces
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern IntPtr SendMessage(System.Runtime.InteropServices.HandleRef hWnd, int msg, int wParam, int lParam);

        /// <summary>
        /// Wraps the control in a HandleRef so it stays reachable during the call. Reading Handle
        /// creates the window handle if it does not exist yet.
        /// </summary>
        IntPtr SendMessage(Control obj, int msg, int wparam, int lparam)
        {
            return SendMessage(new System.Runtime.InteropServices.HandleRef(obj, obj.Handle), msg, wparam, lparam);
        }
        #endregion

        #region Fields
        /// <summary>
        /// indexCol is kept at width 0, so the first cell of each row is hidden and the visible
        /// values go in value1Col and value2Col.
        /// </summary>
        ColumnHeader indexCol, value1Col, value2Col;

        /// <summary>
        /// xlR1C1 shows plain numbers; any other style shows column letters. Single items use
        /// refStyle, pairs use leftRefStyle and rightRefStyle.
        /// </summary>
        private Excel.XlReferenceStyle refStyle    = Excel.XlReferenceStyle.xlR1C1;
        private Excel.XlReferenceStyle leftRefStyle = Excel.XlReferenceStyle.xlR1C1;
        private Excel.XlReferenceStyle rightRefStyle = Excel.XlReferenceStyle.xlR1C1;

        [SettingsBindable(false), Bindable(false)]
        public Excel.XlReferenceStyle RefStyle
        {
            get { return refStyle; }
            set { refStyle = value; }
        }
        [SettingsBindable(false), Bindable(false)]
        public Excel.XlReferenceStyle LeftRefStyle
        {
            get { return leftRefStyle; }
            set { leftRefStyle = value; }
        }
        [SettingsBindable(false), Bindable(false)]
        public Excel.XlReferenceStyle RightRefStyle
        {
            get { return rightRefStyle; }
            set { rightRefStyle = value; }
        }

        [SettingsBindable(false), Bindable(false)]
        public bool ViewPairs
        {
            get { return viewPairs; }
            // value2Col is added only the first time pairs are turned on and is never removed.
            // Only that first switch calls FinalizeItemsUpdate, so later toggles need an explicit
            // call to refresh the count.
            set
            {
                viewPairs = value;
                if (value2Col == null && viewPairs)
                {
                    value2Col = Columns.Add("Value2");
                    value2Col.TextAlign = HorizontalAlignment.Center;
                    FinalizeItemsUpdate();
                }
            }
        }

        bool viewPairs;
        public List<AlignItem> singleItems = new List<AlignItem>();
        /// <summary>
        /// pairsItems starts null, so AddItem(AlignPair) and GetPairItem fail until a list is
        /// assigned. FinalizeItemsUpdate skips a null list.
        /// </summary>
        public List<AlignPair> pairsItems;
        #endregion

        #region Creation and Destruction
        public AlItemsList()
        {
            VirtualMode = true;
            View = View.Details;
            FullRowSelect = true;
            GridLines = true;
            HeaderStyle = ColumnHeaderStyle.None;
            HideSelection = false;
            indexCol = Columns.Add("Index");
            indexCol.Width = 0;
            value1Col = Columns.Add("Value1");
            value1Col.TextAlign = HorizontalAlignment.Center;
        }
        #endregion

        #region ListItems Interfaces
        /// <summary>
        /// Adding does not update the view. FinalizeItemsUpdate must follow so the new item is
        /// sorted and counted.
        /// </summary>
        public void AddItem(AlignItem item)
        {
            singleItems.Add(item);
        }

        public AlignItem GetSingleItem(int index)
        {
            return singleItems[index];
        }

        public AlignPair GetPairItem(int index)
        {
            return pairsItems[index];
        }

        public void AddItem(AlignPair pair)
        {
            pairsItems.Add(pair);            
        }

        public void ClearSingleItems()
        {
            singleItems.Clear();
            SelectedIndices.Clear();
            FinalizeItemsUpdate();
        }

        /// <summary>
        /// Removes items from the end of indices backwards, which keeps the remaining positions
        /// valid only when indices is ascending. For example, [1, 3] on five items removes 3 and
        /// then 1. Duplicate indices remove two different items. The selection is cleared because
        /// its indices would point at shifted rows.
        /// </summary>
        public void RemoveSingleItems (List<int> indices)
        {
            if (indices == null || indices.Count <= 0) return;

            for (int i = indices.Count - 1; i >= 0; i-- )
            {
                int index = indices[i];
                singleItems.RemoveAt(index);                
            }
            SelectedIndices.Clear();
            FinalizeItemsUpdate();
        }

        /// <summary>
        /// The same ordering rule as RemoveSingleItems applies here, to pairsItems.
        /// </summary>
        public void RemovePairsItems(List<int> indices)
        {
            if (indices == null || indices.Count <= 0) return;

            for (int i = indices.Count - 1; i >= 0; i--)
            {
                int index = indices[i];
                pairsItems.RemoveAt(index);
            }
            SelectedIndices.Clear();
            FinalizeItemsUpdate();
        }


        /// <summary>
        /// Shows pairs only when ViewPairs is on and the second column exists, and singles
        /// otherwise. The active list is sorted in place through CompareTo. Its count is sent with
        /// message 4143 and set as VirtualListSize, and then the columns are resized.
        /// </summary>
        public void FinalizeItemsUpdate()
        {
            if (viewPairs && value2Col != null)
            {
                if (pairsItems != null)
                {
                    pairsItems.Sort();
                    this.SendMessage(this, 4143, pairsItems.Count, 0);
                    VirtualListSize = pairsItems.Count;
                }
            }                
            else
            {
                if (singleItems != null)
                {
                    singleItems.Sort() ;                    
                    this.SendMessage(this, 4143, singleItems.Count, 0);
                    VirtualListSize = singleItems.Count;
                }
            }           
            ResizeColumns();
        }
        #endregion

        #region Implement Gui Functionality
        /// <summary>
        /// Splits the client width evenly between the two value columns. An odd width such as 301
        /// gives 150 each, leaving 1 px unused.
        /// </summary>
        private void ResizeColumns()
        {
            if (viewPairs && value2Col != null)
            {
                value1Col.Width = this.ClientSize.Width / 2;
                value2Col.Width = this.ClientSize.Width / 2;
            }
            else
            {
                value1Col.Width = this.ClientSize.Width;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Resizing the control does not resize the columns; only FinalizeItemsUpdate does that.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// The first text fills the hidden index column and is repeated as the first visible value.
        /// Pairs add the right item in the second column, each side formatted with its own
        /// reference style.
        /// </summary>
        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {
            try
            {
                if (!ViewPairs)
                {
                    string str = singleItems[e.ItemIndex].ToString(refStyle);

                    e.Item = new ListViewItem(str);
                    e.Item.SubItems.Add(str);
                    
                }
                else
                {
                    AlignPair pair = pairsItems[e.ItemIndex];
                    string item0 = pair.Left.ToString(leftRefStyle);
                    string item1 = pair.Right.ToString(rightRefStyle);

                    e.Item = new ListViewItem(item0);
                    e.Item.SubItems.Add(item0);
                    e.Item.SubItems.Add(item1);
                }
            }
            catch (Exception ee)
            {
                // Any failure, such as an index past the end of the list, shows the exception
                // message as the row text instead of throwing.
                e.Item = new ListViewItem(ee.Message);
            }            
            base.OnRetrieveVirtualItem(e);
        }
        #endregion
    }
}
