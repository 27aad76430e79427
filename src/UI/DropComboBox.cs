/*
 * Combo box bound to a ModelElementList<T> that keeps one item per element, in the same order,
 * with each item's Value holding its element. The chosen element is kept in its own field and can
 * change through the list, a drop of DropData carrying a T, Enter, or validation. SelectedElement
 * raises SelectedElementChanged, while QuietSelectedElement changes the selection without raising
 * it. Whenever the code itself moves SelectedIndex or rebuilds items, it detaches the
 * SelectedIndexChanged handler first so the change does not come back as a second selection.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using System.ComponentModel;
using Telerik.WinControls;


namespace JallaLin.UI
{
    /// <summary>
    /// T must be a ModelElement with a public parameterless constructor; each element's Index is
    /// used as its item position.
    /// </summary>
    internal class DropComboBox<T> : RadComboBox where T : ModelElement, new()
    {
        private ModelElementList<T> elements;
        private T selected;
        /// <summary>
        /// Starts as true, so an empty entry clears the selection unless a caller turns it off.
        /// </summary>
        private bool nullable;

        public DropComboBox()
        {
            nullable = true;

            DropDownSizingMode = SizingMode.None;
            Width = 76;

            ThemeName = "Priberix";

            AllowDrop = true;
            AutoCompleteMode = AutoCompleteMode.Append;


            DragOver += new DragEventHandler(event_DragOver);
            DragDrop += new DragEventHandler(event_DragDrop);


            DragEnter += new DragEventHandler(event_DragEnter);
            DragLeave += new EventHandler(event_DragLeave);

            KeyDown += new KeyEventHandler(event_KeyDown);
            SelectedIndexChanged += new EventHandler(event_SelectedIndexChanged);
            
            Validating += new CancelEventHandler(event_Validating);
        }

        public override string ThemeClassName
        {
            get
            {
                // Reports the base combo box's class name so the theme styles this subclass as a
                // RadComboBox.
                return typeof(RadComboBox).FullName;
            }
        }


        
        public ModelElementList<T> ElementList
        {
            get
            {
                return elements;
            }
            set
            {
                if (elements != null)
                {
                    // Detaching with a new delegate works because delegates compare equal when
                    // their target and method match.
                    elements.ListChanged -= new ListChangedEventHandler(elements_ListChanged);

                    // Clearing the items can change SelectedIndex, and with the handler detached
                    // that change does not reach SelectedElement.
                    SelectedIndexChanged -= new EventHandler(event_SelectedIndexChanged);
                    Items.Clear();
                    SelectedIndexChanged += new EventHandler(event_SelectedIndexChanged);
                }

                elements = value;
                // A null value is not allowed here, since its ListChanged event is subscribed and
                // UpdateList reads its Count.
                elements.ListChanged += new ListChangedEventHandler(elements_ListChanged);

                UpdateList();
            }
        }


        
        public bool Nullable
        {
            get
            {
                return nullable;
            }
            set
            {
                nullable = value;
            }
        }


        public T SelectedElement
        {
            get
            {
                return selected;
            }
            set
            {
                // When not nullable, assigning null throws, and the current selection stays.
                if (!nullable && value == null) throw new NullReferenceException("This drop/combo-box is not nullable.");

                if (value != selected)
                {
                    selected = value;
                    // The event is raised before SelectedIndex is moved, so listeners see the new
                    // element while the box still shows the old item.
                    OnSelectedElementChanged(EventArgs.Empty);
                    if (value != null)
                    {
                        SelectedIndexChanged -= new EventHandler(event_SelectedIndexChanged);
                        // This works only while value.Index equals its item's position, which the
                        // ListChanged handling and UpdateList keep aligned.
                        SelectedIndex = value.Index;
                        SelectedIndexChanged += new EventHandler(event_SelectedIndexChanged);
                    }
                    else Text = "";
                }
            }
        }


        /// <summary>
        /// Same selection change as SelectedElement but raises no SelectedElementChanged and does
        /// not check Nullable; null blanks the text.
        /// </summary>
        public T QuietSelectedElement
        {
            get
            {
                return selected;
            }
            set
            {
                if (value != selected)
                {
                    if (value != null)
                    {
                        SelectedIndexChanged -= new EventHandler(event_SelectedIndexChanged);
                        SelectedIndex = value.Index; 
                        SelectedIndexChanged += new EventHandler(event_SelectedIndexChanged);
                    }
                    else Text = null;
                    selected = value;
                }
            }
        }


        public event EventHandler SelectedElementChanged;


        protected void OnSelectedElementChanged(EventArgs args)
        {
            if (SelectedElementChanged != null) SelectedElementChanged(this, args);
        }



        private void elements_ListChanged(object sender, ListChangedEventArgs args)
        {
            // For adds, deletes and changes, NewIndex is both the element's position in the list
            // and the item's position in the box.
            int i = args.NewIndex;

            if (args.ListChangedType == ListChangedType.ItemAdded)
            {
                T element = elements[i];
                string name = element.Name;

                RadComboBoxItem item = new RadComboBoxItem()
                {
                    Name = element.Name,
                    Text = name,
                    Value = element
                };
    
                Items.Insert(i, item);
            }
            else if (args.ListChangedType == ListChangedType.ItemDeleted)
            {
                // Any exception from the removal, such as an index already beyond the items, is
                // swallowed and the items stay as they were.
                try
                {
                    Items.RemoveAt(i);
                }
                catch { }
            }
            else if (args.ListChangedType == ListChangedType.ItemChanged)
            {
                RadComboBoxItem item = (RadComboBoxItem)Items[i];
                T element = elements[i];
                string name = element.Name;

                item.Name = name;
                item.Text = name;
                item.Value = element;
            }
            else if (args.ListChangedType == ListChangedType.Reset) UpdateList();
        }


        private void event_DragOver(object sender, DragEventArgs args)
        {
            if (args.Data.GetDataPresent(typeof(DropData)))
            {
                DropData drop = args.Data.GetData(typeof(DropData)) as DropData;
                // Only a DropData whose payload is a T is offered the Link effect, the effect the
                // tree view starts its drags with; other DropData is refused.
                if (drop.Data is T) args.Effect = DragDropEffects.Link;
                else args.Effect = DragDropEffects.None;
            }
        }


        private void event_DragDrop(object sender, DragEventArgs args)
        {
            if (args.Data.GetDataPresent(typeof(DropData)))
            {
                DropData drop = args.Data.GetData(typeof(DropData)) as DropData;
                // A drop sets the selection through SelectedElement, so it raises
                // SelectedElementChanged and respects Nullable.
                if (drop.Data is T) SelectedElement = (T)drop.Data;
            }
        }


        private void event_DragEnter(object sender, DragEventArgs args)
        {

        }


        private void event_DragLeave(object sender, EventArgs args)
        {

        }



        private void event_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                // Enter is handled here and not passed on. Empty text clears the selection when
                // nullable, otherwise it brings back the current element's name.
                e.SuppressKeyPress = true;
                if (Text == "")
                {
                    if (nullable) SelectedElement = null;
                    else Text = (SelectedElement == null) ? null : SelectedElement.Name;
                }
                else
                {
                    RadComboBoxItem item;
                    // With text that matches no item, SelectedIndex is -1 and the text is set back
                    // to the selected element's name, or to null if there is none.
                    if (SelectedIndex != -1) item = (RadComboBoxItem)Items[SelectedIndex];
                    else item = null;
                    if (item != null) SelectedElement = (T)item.Value;
                    else Text = (SelectedElement == null) ? null : SelectedElement.Name;
                }
            }
        }



        private void event_SelectedIndexChanged(object sender, EventArgs args)
        {
            // An index of -1 arrives when the text matches no item and leaves the selection as it
            // is.
            if (SelectedIndex < 0) return;
            SelectedElement = (T)((RadComboBoxItem)Items[SelectedIndex]).Value;
      }



        /// <summary>
        /// Same choice as on Enter, but when SelectedIndex is -1 the lookup throws; the catch then
        /// leaves the typed text and the selection as they are.
        /// </summary>
        private void event_Validating(object sender, System.ComponentModel.CancelEventArgs args)
        {
            try
            {
                if (Text == "")
                {
                    if (nullable) SelectedElement = null;
                    else Text = (SelectedElement == null) ? null : SelectedElement.Name;
                }
                else
                {
                    RadComboBoxItem item;
                    item = (RadComboBoxItem)Items[SelectedIndex];
                    if (item != null) SelectedElement = (T)item.Value;
                    else Text = (SelectedElement == null) ? null : SelectedElement.Name;
                }
            } catch { }
        }



        /// <summary>
        /// Brings the items in line with the list: appends one item for each missing position,
        /// removes surplus items from the end, then rewrites every item. For example, with 5
        /// elements and 3 items, items 3 and 4 are added; with 2 elements and 3 items, item 2 is
        /// removed.
        /// </summary>
        private void UpdateList()
        {       
            int count = elements.Count;

            this.SuspendLayout();
            // With the handler detached, the additions and removals cannot push a selection into
            // SelectedElement.
            SelectedIndexChanged -= new EventHandler(event_SelectedIndexChanged);

            while (count > Items.Count)
            {
                T element = elements[Items.Count];
                string name = element.Name;

                RadComboBoxItem item = new RadComboBoxItem()
                {
                    Name = name,
                    Text = name,
                    Value = element
                };    

                Items.Add(item);
            }

            while (count < Items.Count) Items.RemoveAt(count);

            for (int i = 0; i < count; i++)
            {
                RadComboBoxItem item = (RadComboBoxItem)Items[i];
                T element = elements[i];
                string name = element.Name;

                item.Name = name;
                // Item Values are refreshed too, so they point at the elements at the same
                // positions.
                item.Text = name;
                item.Value = element;
            }
           
            SelectedIndexChanged += new EventHandler(event_SelectedIndexChanged);
            this.ResumeLayout();
        }

    }



}
