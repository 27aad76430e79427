/*
 * Shows a window for browsing and managing code snippets kept in an XML file, as a tree whose
 * folder nodes carry no Tag and whose snippet nodes carry the snippet's XML element string in Tag.
 * On Load, addTreeNode turns the custom file, or the default one when no custom file exists, into
 * nodes and decodes element names back into labels. On FormClosing, Serialize writes the tree back
 * through the shared writer sr and escapes labels into element names. Selecting a snippet previews
 * its code through SnippetCode, and Insert puts that code into the script editor's text after the
 * caret line. Button and context-menu states follow what is selected: nothing, the root, a folder
 * or a snippet.
 */
using System;
using System.Linq;

using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using System.Xml;
using Telerik.WinControls.UI;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using System.IO;
using System.Collections;
using System.Drawing;

using JallaLin.UI;

using Microsoft.Win32;


namespace JallaLin
{
/// <summary>
/// The handlers rely on one node convention: the root has no Parent, a folder has a null Tag, and a
/// snippet's Tag is a string of the form &lt;tag&gt;name|description|code&lt;/tag&gt;. The toolbar
/// buttons and the context-menu items are wired to the same handlers, so each action behaves the
/// same from either place.
/// </summary>
public class SnippetsForm : RadForm
{
/// <summary>
/// Button rows: top holds the Expand/Collapse dropdown above the preview, and bottom holds the
/// action buttons under the tree.
/// </summary>
private readonly TablePanel top;
private readonly TablePanel bottom;
private readonly RadDropDownButton dropdownMenu;


  /// <summary>
  /// Read-only preview of a snippet's code. tree_NodeMouseUp and NewSnippet_Click fill it, while
  /// clicking a folder or deleting a node clears it.
  /// </summary>
  public RadTextBox CodeBox;

private readonly TableLayoutPanel panel;

  public  RadTreeView tree;

private readonly RadSplitContainer splitter;
private readonly SplitPanel topSplit;
private readonly SplitPanel bottomSplit;
       
/// <summary>
/// Set only while FormClosing saves. Serialize writes every element line through it, so Serialize
/// depends on this writer being open.
/// </summary>
private StreamWriter sr;
private readonly TableLayoutPanel panelbottom;
private readonly RadButton editButton;
private readonly RadButton insertButton;
private readonly RadButton renameButton;
private readonly RadButton NewSnippetButton;
private readonly RadButton NewFolderButton;
private readonly RadButton DeleteButton;

/// <summary>
/// The two dropdown entries. Their handlers flip each other's Enabled flag, so only the useful one
/// is offered.
/// </summary>
private readonly RadMenuItem Expand;
private readonly RadMenuItem Collapse;

/// <summary>
/// Screen tips shown on hover over the matching buttons.
/// </summary>
private readonly RadOffice2007ScreenTipElement Edit,Insert ,Rename, Newsnippet,Newfolder,delete;

/// <summary>
/// Context-menu counterparts of the buttons, wired to the same handlers. ContextMenu_DropDownOpened
/// sets their Enabled state.
/// </summary>
private readonly MenuItem edit;
private readonly MenuItem insert;
private readonly MenuItem rename;
private readonly MenuItem NewSnippet;
private readonly MenuItem NewFolder;
private readonly MenuItem Delete;
/// <summary>
/// Read by NewSnippet_Click after the editor dialog closes. The new node is kept only when this is
/// true, and it is reset to false afterwards so the next dialog starts from false.
/// </summary>
public bool okResult;



/// <summary>
/// Backing field for the static Instance property.
/// </summary>
private static SnippetsForm instance;


/// <summary>
/// Builds the layout. A horizontal splitter has an upper pane with the dropdown bar above the
/// read-only preview, and a lower pane with the tree above the button row. No data is loaded here;
/// SnippetsForm_Load fills the tree.
/// </summary>
public SnippetsForm()
{ Expand=new RadMenuItem(){Text="Expand All"};
Expand.Click +=  Expand_Click;  
Collapse=new RadMenuItem(){Text="Collapse All"};
Collapse.Click +=  Collapse_Click;  
 dropdownMenu=new RadDropDownButton(){Anchor=AnchorStyles.Top | AnchorStyles.Right,Image=Resources.Icons.Element_Prefs,ImageAlignment=ContentAlignment.MiddleCenter,Margin=new Padding(1),ShowArrow=false,Size=new System.Drawing.Size(24,23),ThemeName="Palette"};
 dropdownMenu.Items.AddRange(new RadItem[]{Expand,Collapse});
top=new TablePanel(){AutoSize=true,ColumnCount=3,RowCount=1,Dock=DockStyle.Fill,Margin=new Padding(0,0,0,0)};
    top.Controls.Add(dropdownMenu, 2, 0) ;


 edit= new MenuItem(){Text="Edit"};
 edit.Click +=  edit_Click;  

 insert= new MenuItem(){Text="Insert"};
 insert.Click +=  insert_Click;  

 rename= new MenuItem(){Text="Rename"};
 rename.Click +=  rename_Click;  

 NewSnippet= new MenuItem(){Text="New Snippet"};
 NewSnippet.Click +=  NewSnippet_Click;  

 NewFolder= new MenuItem(){Text="New Folder"};
 NewFolder.Click += NewFolder_Click;   

 Delete= new MenuItem(){Text="Delete"};
 Delete.Click += Delete_Click;   

 // AllowEdit lets rename_Click and NewFolder_Click start in-place label editing. AllowDragDrop
 // works with tree_DragOverNode, which limits where a dragged node may land.
 tree=new RadTreeView(){   Dock=DockStyle.Fill,AllowDrop=true,AllowDragDrop= true,Size = new System.Drawing.Size(475,0),AllowEdit = true,Margin=new Padding(0,0,0,0),BackColor=System.Drawing.Color.FromArgb(168,168,168),AutoSize=true};
 tree.DragOverNode +=  tree_DragOverNode;  
 tree.ShowLines=true;
 tree.TreeViewElement.NodeSpacing=-3;
tree.ThemeName = "Priberix";

 tree.TreeViewElement.AutoSizeMode =RadAutoSizeMode.FitToAvailableSize;
 tree.FullRowSelect= false;
 // The menu items' Enabled flags are set again on every Popup by ContextMenu_DropDownOpened,
 // because the selection may have changed since the last opening.
 tree.ContextMenu= new ContextMenu();
 tree.ContextMenu.MenuItems.AddRange(new MenuItem[]{NewSnippet,NewFolder,edit,insert,rename,Delete});
 tree.SelectedNodeChanged +=  tree_SelectedNodeChanged;  
 tree.ContextMenu.Popup +=  ContextMenu_DropDownOpened;   
 tree.ContextMenu.Collapse += ContextMenu_Collapse;   
 tree.NodeMouseUp +=  tree_NodeMouseUp;  
 tree.DoubleClick +=  tree_DoubleClick;  
 tree.MouseMove +=  tree_MouseMove;  


  CodeBox= new RadTextBox(){Multiline=true,Dock=DockStyle.Fill,AllowDrop=false,ReadOnly=true,ThemeName="Priberix",AutoSize=true ,Margin=new Padding(0,0,0,0)};
  // Focusing the preview clears the tree selection. Through tree_SelectedNodeChanged, this
  // disables the buttons that need a selected node.
  CodeBox.GotFocus += CodeBox_Click;  
  CodeBox.TextBoxElement.Font=new Font(FontFamily.GenericSansSerif, 10);


panel=new TableLayoutPanel(){ColumnCount=1,RowCount=2,AutoSize=true,Dock=DockStyle.Fill};
panel.Controls.Add(top, 0, 0);
panel.Controls.Add(CodeBox, 0,1);
// The first row is fixed at 32 pixels for the dropdown bar, and the preview takes the rest of the
// height.
panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 32));
panel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

topSplit=new SplitPanel(){Anchor=AnchorStyles.Left | AnchorStyles.Right};
topSplit.SplitPanelElement.Fill.BackColor=System.Drawing.Color.Gray;
topSplit.BorderStyle= BorderStyle.None;
// The upper pane starts at an absolute 100 pixels high, while the lower pane is set to Fill and
// takes the remaining height.
topSplit.SizeInfo.SizeMode=Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Absolute;
topSplit.SizeInfo.AbsoluteSize=new System.Drawing.Size(0,100);
topSplit.Margin=new Padding(0,0,0,0);
topSplit.Controls.Add(panel);
          
           Edit =new RadOffice2007ScreenTipElement();
           Insert= new RadOffice2007ScreenTipElement();
           Rename= new RadOffice2007ScreenTipElement();
           Newsnippet= new RadOffice2007ScreenTipElement();
           Newfolder= new RadOffice2007ScreenTipElement();
           delete= new RadOffice2007ScreenTipElement();
Edit.CaptionLabel.Text="Edit Snippet:";
Edit.MainTextLabel.Text="Edit the selected Snippet code";

Insert.CaptionLabel.Text="Insert Snippet";
Insert.MainTextLabel.Text="Insert the snippet's Code in the Code Text Editor";
Rename.CaptionLabel.Text="Rename snippet item";
Rename.MainTextLabel.Text="Change the snippet name or the name of the group of snippets";
Newsnippet.CaptionLabel.Text="New Snippet:";
Newsnippet.MainTextLabel.Text="Create a new Snippet";
Newfolder.CaptionLabel.Text="New Folder:";
Newfolder.MainTextLabel.Text="Creates a new Snippets Folder";
delete.CaptionLabel.Text="Delete Item";
delete.MainTextLabel.Text="Delete the selected Snippet";

 editButton= new RadButton(){Image=Resources.Icons.Element_Edit, ImageAlignment=ContentAlignment.MiddleCenter,Margin =new Padding(1),Size=new System.Drawing.Size(24,23),ThemeName="Palette",ShowItemToolTips=true};
 editButton.Click +=  edit_Click;  
editButton.ButtonElement.ScreenTip=Edit;

 insertButton= new RadButton(){Image= Resources.Icons.Icone_priberix_20x20_v03_33, ImageAlignment=ContentAlignment.MiddleRight,Text="Insert",TextImageRelation =TextImageRelation.ImageBeforeText,Margin =new Padding(1),Size=new System.Drawing.Size(70,23),ThemeName="Priberix",ShowItemToolTips=true,Anchor=AnchorStyles.Right};
 insertButton.Click +=  insert_Click;  
  insertButton.ButtonElement.ScreenTip=Insert;


 renameButton= new RadButton(){Image=Resources.Icons.Element_Edit, ImageAlignment=ContentAlignment.MiddleCenter,Margin =new Padding(1),Size=new System.Drawing.Size(24,23),ThemeName="Palette",ShowItemToolTips=true};
 renameButton.Click +=  rename_Click;  
    renameButton.ButtonElement.ScreenTip=Rename;
 

 NewSnippetButton= new RadButton(){Image= Resources.Icons.Element_New, ImageAlignment=ContentAlignment.MiddleCenter,Margin =new Padding(1),Size=new System.Drawing.Size(24,23),ThemeName="Palette",ShowItemToolTips=true};
 NewSnippetButton.Click +=  NewSnippet_Click;  
 NewSnippetButton.ButtonElement.ScreenTip=Newsnippet;
 

 NewFolderButton= new RadButton(){Image= Resources.Icons.Folder_New, ImageAlignment=ContentAlignment.MiddleCenter,Margin =new Padding(1),Size=new System.Drawing.Size(24,23),ThemeName="Palette",ShowItemToolTips=true};
 NewFolderButton.Click += NewFolder_Click;   
NewFolderButton.ButtonElement.ScreenTip=Newfolder;
 

 DeleteButton= new RadButton(){Image= Resources.Icons.Element_Delete, ImageAlignment=ContentAlignment.MiddleCenter,Margin =new Padding(1),Size=new System.Drawing.Size(24,23),ThemeName="Palette",ShowItemToolTips=true};
 DeleteButton.Click +=  Delete_Click;  
 DeleteButton.ButtonElement.ScreenTip=delete;

// Six columns. The first five are fixed at 32 pixels and the last autosizes. Column 4 is left
// empty as a gap, so the Insert button sits apart at the right.
bottom=new TablePanel(){AutoSize=true,ColumnCount=6,RowCount=1,Dock=DockStyle.Fill,Margin=new Padding(0,0,0,0)};
    bottom.Controls.Add(editButton, 0, 0);
     bottom.Controls.Add(NewSnippetButton, 1, 0);
     bottom.Controls.Add(NewFolderButton, 2, 0);
     bottom.Controls.Add(DeleteButton, 3, 0);
     bottom.Controls.Add(insertButton, 5, 0);



 bottom.RowStyles.Add(new RowStyle(SizeType.Percent,100));
bottom.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 32));
bottom.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 32));
bottom.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 32));
bottom.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 32));
bottom.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 32));
bottom.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

panelbottom=new TableLayoutPanel(){ColumnCount=1,RowCount=2,AutoSize=true,Dock=DockStyle.Fill};
             panelbottom.AutoSizeMode=AutoSizeMode.GrowAndShrink;
                panelbottom.Controls.Add(tree, 0, 0);
                panelbottom.Controls.Add(bottom, 0, 1);
                panelbottom.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
                panelbottom.RowStyles.Add(new RowStyle(SizeType.Absolute, 32));
                panelbottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        
 bottomSplit=new SplitPanel(){AutoSize=true,Anchor=AnchorStyles.Left | AnchorStyles.Right,ThemeName="Priberix"};
            bottomSplit.BackColor=System.Drawing.Color.Gray;
            bottomSplit.SplitPanelElement.Fill.BackColor=System.Drawing.Color.Gray;
            bottomSplit.SizeInfo.SizeMode=Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Fill;
            bottomSplit.Controls.Add(panelbottom);

splitter=new RadSplitContainer(Orientation.Horizontal){ThemeName="Priberix",AutoSize=true};
splitter.SplitPanelElement.AutoSizeMode=RadAutoSizeMode.Auto;
splitter.SplitPanelElement.Fill.BackColor=System.Drawing.Color.Gray;
splitter.SplitterWidth=3;
splitter.Controls.Add(topSplit);
            splitter.Controls.Add(bottomSplit);
            splitter.Dock=DockStyle.Fill;
    okResult=false;
  Controls.Add(splitter);
        
        ShowIcon = false;    
    Text="Snippets";
    MinimumSize=new System.Drawing.Size(340,250);
    Size =new System.Drawing.Size(508,500);
 
    // Load fills the tree and FormClosing saves it. FormClosed then restores the script window's
    // button and disposes the form. FormClosing runs before FormClosed, so the save finishes
    // before Dispose.
    Shown +=  SnippetsForm_Shown;  
     FormClosing += SnippetsForm_FormClosing;   
    Load +=  SnippetsForm_Load;  
     FormClosed += SnippetsForm_FormClosed; 

    this.MinimizeBox=false;
                    this.MaximizeBox=false;
                    this.ShowInTaskbar=false;
                    this.ThemeName ="Priberix"; 
                this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
               this.DoubleBuffered = false;

}


#region Methods


/// <summary>
/// Expands every node, then offers only Collapse All.
/// </summary>
private void Expand_Click(object sender, EventArgs args)
{ tree.ExpandAll();
Expand.Enabled=false;
Collapse.Enabled=true;
}

/// <summary>
/// Collapsing everything would leave only the root row. The root, Nodes[0] as added in
/// SnippetsForm_Load, is therefore expanded again so its direct children stay visible.
/// </summary>
private void Collapse_Click(object sender, EventArgs args)
{  tree.CollapseAll();
tree.Nodes[0].Expand();
Collapse.Enabled=false;
Expand.Enabled=true;
}



/// <summary>
/// Sets button states from the kind of node selected. Selecting the root (null Tag, no Parent)
/// enables Rename but not Delete, so the root can be relabelled but not removed. A folder (null Tag
/// with a Parent) can be renamed and deleted, and a snippet enables every button. New Snippet and
/// New Folder stay enabled in every case.
/// </summary>
private void tree_SelectedNodeChanged(object sender, RadTreeViewEventArgs e)
{ if( tree.SelectedNode ==null)
    {  NewSnippetButton.Enabled=true;
        NewFolderButton.Enabled=true;
    editButton.Enabled =false;
    insertButton.Enabled=false;
    renameButton.Enabled=false;
    DeleteButton.Enabled=false;
    return;
    }
    if( tree.SelectedNode.Tag ==null && tree.SelectedNode.Parent !=null)
    {  NewSnippetButton.Enabled=true;
        NewFolderButton.Enabled=true;
    editButton.Enabled =false;
    insertButton.Enabled=false;
    renameButton.Enabled=true;
    DeleteButton.Enabled=true;
    }
    if( tree.SelectedNode.Tag ==null && tree.SelectedNode.Parent ==null)
    { NewSnippetButton.Enabled=true;
        NewFolderButton.Enabled=true;
    editButton.Enabled =false;
    insertButton.Enabled=false;
    renameButton.Enabled=true;
    DeleteButton.Enabled=false;
    }
    if(tree.SelectedNode.Tag !=null )
    { NewSnippetButton.Enabled=true;
        NewFolderButton.Enabled=true;
      editButton.Enabled =true;
    insertButton.Enabled=true;
    renameButton.Enabled=true;
    DeleteButton.Enabled=true;
    }

}
/// <summary>
/// Inserts only when Model.Active and its Scripts.Current are both set; otherwise the click does
/// nothing.
/// </summary>
private void insert_Click(object sender, EventArgs e)
{ if((Model.Active!=null ) && (Model.Active.Scripts.Current!=null 
))
{
Insert_Funtion();}
}

/// <summary>
/// Rebuilds the script editor's text with the selected snippet's code added as a new entry after
/// the caret's line. The lines are copied into a list and the snippet is put into it. The editor is
/// then cleared and refilled entry by entry, each followed by \r\n. Any exception, including a
/// selection without a Tag, is swallowed, and a failure before ResetText leaves the editor text
/// unchanged.
/// </summary>
private void Insert_Funtion()
{ try{
ArrayList A = new ArrayList();
foreach(string C in ScriptsWindow.Instance.boxCode.Lines)
  {  A.Add(C);}
   
      {int l =ScriptsWindow.Instance.boxCode.GetFirstCharIndexOfCurrentLine();
  {     int n;

        if(ScriptsWindow.Instance.boxCode.GetLineFromCharIndex(l )+ 1  < ScriptsWindow.Instance.boxCode.Lines.Length )
        {
                n= ScriptsWindow.Instance.boxCode.GetLineFromCharIndex(l)+1;
                        A.Insert(n,SnippetCode((string)tree.SelectedNode.Tag));
         }
        if(ScriptsWindow.Instance.boxCode.GetLineFromCharIndex(l )+ 1  == ScriptsWindow.Instance.boxCode.Lines.Length )
         {
              A.Add(SnippetCode((string)tree.SelectedNode.Tag));  
         }
        // Reached when Lines is shorter than the caret line plus one. In an empty editor, for
        // example, Lines.Length is 0 and the caret line is 0.
        if(ScriptsWindow.Instance.boxCode.GetLineFromCharIndex(l )+ 1  > ScriptsWindow.Instance.boxCode.Lines.Length )
         {  if( ScriptsWindow.Instance.boxCode.Text.Length >0)
            {
            A[ScriptsWindow.Instance.boxCode.Text.Length-1]=SnippetCode((string)tree.SelectedNode.Tag);
              }
              else
             {
                  // Empty editor: the snippet becomes the only entry.
                  A.Add(SnippetCode((string)tree.SelectedNode.Tag));
             }
         }
        // The whole text is replaced, so the earlier caret position is not kept. A multi-line
        // snippet is one list entry and keeps its own line breaks.
        ScriptsWindow.Instance.boxCode.ResetText();
        foreach(object C in A)
            {ScriptsWindow.Instance.boxCode.AppendText((string)C +"\r\n");}
        A.Clear();
      }}}catch{}
}
/// <summary>
/// Double-clicking a snippet opens the editor dialog modally. Folders and empty space are ignored.
/// </summary>
private void tree_DoubleClick(object sender, EventArgs e)
{   if( tree.SelectedNode != null && tree.SelectedNode.Tag!=null)
{ var testF = new EditorForm();
    
testF.ShowDialog();

}
}


/// <summary>
/// When the context menu closes, the selected node's current expanded state is applied again: an
/// expanded node is expanded and a collapsed one is collapsed.
/// </summary>
private void ContextMenu_Collapse(object sender, EventArgs e)
{
if( tree.SelectedNode !=null)
{ if(tree.SelectedNode.Expanded){tree.SelectedNode.Expand();}else{tree.SelectedNode.Collapse();}
}
}
/// <summary>
/// Removes the selected node together with its children. The change reaches the file only when
/// FormClosing saves. Delete is disabled for the root both in the button row and in the context
/// menu.
/// </summary>
private void Delete_Click(object sender, EventArgs e)
{ if(tree.SelectedNode !=null)
{  tree.SelectedNode.Remove();
CodeBox.ResetText();
}

}
/// <summary>
/// Adds an empty folder labelled Untitled. It goes beside the selection when a snippet is selected,
/// inside the selection when a folder or the root is selected, or under the root when nothing is
/// selected. It is then selected and put into label editing. Serialize saves a folder like this as
/// &lt;name&gt;||&lt;/name&gt;, which addTreeNode reads back as a folder.
/// </summary>
private void NewFolder_Click(object sender, EventArgs e)
{ var newnode= new RadTreeNode(){Text="Untitled",Tag=null}; 
 if(tree.SelectedNode != null)
{  if(tree.SelectedNode.Tag != null)
      { tree.SelectedNode.Parent.Nodes.Add(newnode);}
       else{tree.SelectedNode.Nodes.Add(newnode);}
}else{tree.Nodes[0].Nodes.Add(newnode);}
         tree.SelectedNode=newnode;
         tree.SelectedNode.BeginEdit();
         // Keeps a node added directly under the root in view.
         tree.Nodes[0].Expand();
}
/// <summary>
/// Creates a snippet node, placed under the same parent rule as in NewFolder_Click, but the node
/// joins the tree only if the editor dialog sets okResult. G is assigned as the selection before
/// the dialog opens and before it is added to the tree.
/// </summary>
private void NewSnippet_Click(object sender, EventArgs e)
{   RadTreeNode P;
    if(tree.SelectedNode!=null)
    { P=tree.SelectedNode;}
    else{P=tree.Nodes[0];}
    RadTreeNode G= new RadTreeNode(){Text="Untitled_snippet",Image=Resources.Icons.Snippet_Doc_Icone }; 

              tree.SelectedNode=G;
     var newF = new EditorForm();
                    newF.ShowDialog();
   // If the editor is cancelled, okResult stays false and G is dropped. SnippetCode needs G.Tag to
   // hold a full name|description|code element string by this point.
   if(okResult){
                    if(P.Tag != null)
                    { P.Parent.Nodes.Add(G);}
                    else{P.Nodes.Add(G);}
                 
     okResult=false; 
     CodeBox.ResetText(); 
     CodeBox.Text=SnippetCode((string)G.Tag);   
     }
}
 /// <summary>
 /// Dropping onto a snippet only reorders siblings. If the dragged node and the target snippet
 /// share a parent, the dragged node moves to the target's index and the default drop is cancelled.
 /// With siblings A, B, C, dragging C over A calls Move(2, 0) and gives C, A, B. A drop on a folder
 /// or the root is left to the tree's default handling.
 /// </summary>
 private void tree_DragOverNode(object sender, RadTreeViewDragCancelEventArgs e)
 {
    
   if(e.TargetNode.Tag  !=null)
  {
  e.TargetNode.AllowDrop=false;
    if(e.TargetNode.Parent == e.Node.Parent)
    {e.Node.Parent.Nodes.Move(e.Node.Index,e.TargetNode.Index);}
    e.Cancel =true;
  }   
  else   { e.TargetNode.AllowDrop=true;}
    // AllowDrop was cleared on the target only for this check. Once the drop is cancelled, both
    // nodes are made droppable again so later drags are not blocked.
    if(e.Cancel)
    { e.Node.AllowDrop=true; 
    e.TargetNode.AllowDrop=true;}
  }
#endregion
 /// <summary>
 /// Re-enables the script window's snippets button, returns focus to the designer and disposes the
 /// form, so a new SnippetsForm has to be created to show the snippets again.
 /// </summary>
 private void SnippetsForm_FormClosed(object sender, FormClosedEventArgs e)
{
ScriptsWindow.Instance.snippetsButton.Enabled=true;
Designer.Instance.Focus();
Dispose();
}
/// <summary>
/// Opens the editor dialog without checking the selection. The Edit button and menu item are
/// enabled only for snippet nodes.
/// </summary>
private void edit_Click(object sender, EventArgs e)
{      var testF = new EditorForm();
      
    testF.ShowDialog();
}

/// <summary>
/// Starts in-place editing of the selected node's label. The new text is what Serialize later
/// writes.
/// </summary>
private void rename_Click(object sender, EventArgs e){if( tree.SelectedNode !=null){tree.SelectedNode.BeginEdit();}}

/// <summary>
/// Works on the node under the mouse, not on tree.SelectedNode. A node with children or without a
/// Tag counts as a folder and clears the preview; a snippet shows its code.
/// </summary>
private void tree_NodeMouseUp(object sender, RadTreeViewMouseEventArgs e)
{     
            if(e.Node.Nodes.Count >0  || (string)e.Node.Tag ==null)
            { CodeBox.ResetText(); return;}
                {  
CodeBox.Text =SnippetCode((string)e.Node.Tag);  }
}

/// <summary>
/// Hover highlight. The node under the pointer gets its fill and border drawn while the pointer is
/// over its content. Otherwise the drawing is turned off, except on the selected node, which keeps
/// its look.
/// </summary>
private void tree_MouseMove(object sender, MouseEventArgs e)
{
  var  currentElement = tree.ElementTree.GetElementAtPoint(e.Location);

   if(!(currentElement is TreeNodeElement))
{ return;}
   TreeNodeElement currentTreeNode = (TreeNodeElement)currentElement;
                   
  if(currentTreeNode.ContentElement.IsMouseOverElement)
{ currentTreeNode.ContentElement.DrawFill= true;
                    currentTreeNode.ContentElement.DrawBorder= true;
}else{ if(tree.SelectedNode !=null)
                      {if(currentTreeNode.IsSelected ==true)
                        {return;}
                       else{  currentTreeNode.ContentElement.DrawFill= false;
                        currentTreeNode.ContentElement.DrawBorder= false;}
                
                       }else{  currentTreeNode.ContentElement.DrawFill= false;
                        currentTreeNode.ContentElement.DrawBorder= false;}
}
}

/// <summary>
/// Wired to GotFocus, not Click. Focusing the preview clears the tree selection.
/// </summary>
private void CodeBox_Click(object sender, EventArgs e)
{tree.SelectedNode= null;
}

/// <summary>
/// Sets the context-menu items by the selected node's kind, as tree_SelectedNodeChanged does for
/// the buttons. The one difference is that Rename is disabled here for the root, while the Rename
/// button allows it.
/// </summary>
private void ContextMenu_DropDownOpened(object sender, EventArgs e)
{
 if(tree.SelectedNode==null)
                                {NewSnippet.Enabled=true;
                                 NewFolder.Enabled=true;
            edit.Enabled =false;
            insert.Enabled=false;
            rename.Enabled=false;
            Delete.Enabled=false;
            return;}

        if( tree.SelectedNode.Tag ==null && tree.SelectedNode.Parent !=null)
        {  NewSnippet.Enabled=true;
            NewFolder.Enabled=true;
            edit.Enabled =false;
            insert.Enabled=false;
            rename.Enabled=true;
            Delete.Enabled=true;
        }
        if( tree.SelectedNode.Tag ==null && tree.SelectedNode.Parent ==null)
        {  NewSnippet.Enabled=true;
            NewFolder.Enabled=true;
            edit.Enabled =false;
            insert.Enabled=false;
            rename.Enabled=false;
            Delete.Enabled=false;
        }
        if(tree.SelectedNode.Tag !=null )
        {  NewSnippet.Enabled=true;
            NewFolder.Enabled=true;
          edit.Enabled =true;
            insert.Enabled=true;
            rename.Enabled=true;
            Delete.Enabled=true;
        }
}
/// <summary>
/// Reads custom_snippets.xml from the Resources folder under the startup path, or
/// default_snippets.xml when there is no custom file, and rebuilds the tree from it. The root
/// starts with the document element's name and is relabelled Snippets Index. Serialize writes it
/// back under the fixed name Snippets_Index.
/// </summary>
private void SnippetsForm_Load(object sender, EventArgs e)
        {
            try
            {
            this.Cursor = Cursors.WaitCursor;
                var xmlDoc = new XmlDocument();
                // With no resolver, external resources referenced by the file are not fetched
                // while loading.
                xmlDoc.XmlResolver = null;
             
              if(File.Exists(Application.StartupPath + @"\Resources\custom_snippets.xml")){ 
                    xmlDoc.Load(Application.StartupPath + @"\Resources\custom_snippets.xml");}
              else{
                   xmlDoc.Load(Application.StartupPath + @"\Resources\default_snippets.xml");}

                tree.Nodes.Clear();
                tree.Nodes.Add(new RadTreeNode(xmlDoc.DocumentElement.Name));
                var treeNode = new RadTreeNode();

                // A document element without children yields just the root. Only New Snippet and
                // New Folder are enabled, and two child elements of the tree's element are hidden.
                if (!xmlDoc.DocumentElement.HasChildNodes)
                {
                    tree.Nodes[0].Tag = null;
                    NewSnippetButton.Enabled=true;
                    NewFolderButton.Enabled=true;
                    editButton.Enabled=false;
                    renameButton.Enabled=false;
                    insertButton.Enabled=false;
                    DeleteButton.Enabled=false;
                    tree.TreeViewElement.Children[0].Visibility =ElementVisibility.Hidden;
                    tree.TreeViewElement.Children[1].Children[0].Visibility =ElementVisibility.Collapsed;
                    Collapse.Enabled=false;
                    tree.Nodes[0].Text="Snippets Index";
                    return;
                }

                // addTreeNode fills the root from the document element's children.
                treeNode = tree.Nodes[0];
                addTreeNode(xmlDoc.DocumentElement, treeNode);
                tree.Nodes[0].Expand();
                NewSnippetButton.Enabled=true;
                    NewFolderButton.Enabled=true;
                    editButton.Enabled=false;
                    renameButton.Enabled=false;
                    insertButton.Enabled=false;
                    DeleteButton.Enabled=false;
                     Collapse.Enabled=false;
                    tree.Nodes[0].Text="Snippets Index";
             }
            catch (XmlException exep)
            {
                MessageBox.Show(exep.Message);
                // A malformed file is reported and the custom file is deleted, so the next load
                // falls back to default_snippets.xml. Deleting a file that does not exist does not
                // throw.
                File.Delete(Application.StartupPath + @"\Resources\custom_snippets.xml");
            }
            catch (Exception ep)
            { MessageBox.Show(ep.Message);}
            finally
         {
           this.Cursor = Cursors.Default;
           // Whatever happened, the cursor is restored and, if the root exists, the tree ends with
           // only the root expanded.
           if (tree.Nodes.Count > 0)
           {
           tree.ExpandAll();
           tree.CollapseAll();
           tree.Nodes[0].Expand();
           }
         }
        }

        /// <summary>
        /// Walks the XML recursively and adds a tree node for each child that has content. An
        /// element with children becomes a node labelled with its decoded name and is recursed
        /// into. A child without children, such as a snippet's text, takes the else branch. That
        /// branch works on the parent element xmlNode and fills the already-added treeNode: its
        /// Text, Tag, tooltip and icon come from the element's name|description|code text.
        /// </summary>
        private void addTreeNode(XmlNode xmlNode, RadTreeNode treeNode)
        {
            if (xmlNode.HasChildNodes)
            {
                XmlNode xNode;
                RadTreeNode newTreeNode;
                var childNodes = xmlNode.ChildNodes;
                 
                for (int i = 0; i <= childNodes.Count - 1; i++)
                {
                    xNode = xmlNode.ChildNodes[i];

                    if (xNode.HasChildNodes)
                    {   
                        // DecodeName runs first because the _xHHHH_ escapes written by
                        // XmlConvert.EncodeName contain underscores, which the next step turns
                        // into spaces. The element Q0x26A_list becomes Q0x26A list and then Q&A
                        // list.
                        string a =XmlConvert.DecodeName(xNode.Name).Replace('_',' ');
        
                        a=a.Replace("0x3A",":");
                        a=a.Replace("0x3B",";");
                        a=a.Replace("0x3C","<");
                        a=a.Replace("0x3D","=");
                        a=a.Replace("0x3E",">");
                        a=a.Replace("0x27","'");
                        a=a.Replace("0x40","@");
                        a=a.Replace("0x5B","[");
                        a=a.Replace("0x2F","/");
        
                        a=a.Replace("0x5D","]");
                        a=a.Replace("0x3F","?");
                        a=a.Replace("0x25","%");
            
                        a=a.Replace("0x21","!");
                        a=a.Replace("0x22","\"");
                        a=a.Replace("0x23","#");
                        a=a.Replace("0x24","$");
                        a=a.Replace("0x26","&");
                        a=a.Replace("0x28","(");
                        a=a.Replace("0x29",")");
                        a=a.Replace("0x2A","*");
                        a=a.Replace("0x2B","+");
                        a=a.Replace("0x2C",",");
                        a=a.Replace("0x2D","-");
                        a=a.Replace("0x2E",".");
                        a=a.Replace("0x5E","^");
                        a=a.Replace("0x7B","{");
                        a=a.Replace("0x7C","|");
                        a=a.Replace("0x7D","}");
                        a=a.Replace("0x7E","~");
                         treeNode.Nodes.Add(new RadTreeNode(a));
                           // Nodes[i] is the node just added only while every earlier sibling also
                           // added a node, that is, while each earlier child had children of its
                           // own.
                           newTreeNode = treeNode.Nodes[i];
                              addTreeNode(xNode, newTreeNode);

                    }else{

 // Text of exactly || marks an empty folder, whose label comes from the element name. Otherwise
 // the label is the part before the first '|', so <Loop>For|Repeats|for i</Loop> gives For.
 string s=  xmlNode.InnerText !="||"? xmlNode.InnerText.Trim().Split(new char[]{'|'})[0] :XmlConvert.DecodeName(xmlNode.Name); 
     // The same decoding runs on snippet labels, so an underscore in a saved snippet name reads
     // back as a space.
     s=s.Replace('_',' ');
        
                        s=s.Replace("0x3A",":");
                        s=s.Replace("0x3B",";");
                        s=s.Replace("0x3C","<");
                        s=s.Replace("0x3D","=");
                        s=s.Replace("0x3E",">");
                        s=s.Replace("0x27","'");
                        s=s.Replace("0x40","@");
                        s=s.Replace("0x5B","[");
                        s=s.Replace("0x2F","/");
        
                        s=s.Replace("0x5D","]");
                        s=s.Replace("0x3F","?");
                        s=s.Replace("0x25","%");
            
                        s=s.Replace("0x21","!");
                        s=s.Replace("0x22","\"");
                        s=s.Replace("0x23","#");
                        s=s.Replace("0x24","$");
                        s=s.Replace("0x26","&");
                        s=s.Replace("0x28","(");
                        s=s.Replace("0x29",")");
                        s=s.Replace("0x2A","*");
                        s=s.Replace("0x2B","+");
                        s=s.Replace("0x2C",",");
                        s=s.Replace("0x2D","-");
                        s=s.Replace("0x2E",".");
                        s=s.Replace("0x5E","^");
                        s=s.Replace("0x7B","{");
                        s=s.Replace("0x7C","|");
                        s=s.Replace("0x7D","}");
                        s=s.Replace("0x7E","~");
                        treeNode.Text = s;
                        // The Tag keeps the whole element with entities decoded, for example
                        // "<Loop>For|Repeats|for i</Loop>". The insert, preview and save code
                        // later take its code through SnippetCode.
                        treeNode.Tag = xmlNode.InnerText!="||" ? xmlNode.OuterXml.Trim().Replace("&lt;","<").Replace("&gt;",">").Replace("&amp;","&") :null;
                        // The tooltip is the description, the second '|' field. For an empty
                        // folder, the tooltip, Tag and image stay null, and the node is treated as
                        // a folder.
                        treeNode.ToolTipText = xmlNode.InnerText !="||"? xmlNode.InnerText.Trim().Split(new char[]{'|'})[1].Replace("&lt;","<").Replace("&gt;",">").Replace("&amp;","&"):null;
                        treeNode.Image =xmlNode.InnerText !="||"? Resources.Icons.Snippet_Doc_Icone:null;
                    }
                }
            }
        }


        /// <summary>
        /// On closing, the tree is saved to custom_snippets.xml. If the root has no children, the
        /// defaults are copied over the custom file instead, so an emptied index comes back as the
        /// default set on the next load. The root is always written as "Snippets_Index", the
        /// escaped form of the "Snippets Index" label given at load. The tree is written to a
        /// ".tmp" file beside it, which replaces the custom file only once it is whole. Errors are
        /// swallowed, and the writer is closed in finally.
        /// </summary>
        private void SnippetsForm_FormClosing(object sender, FormClosingEventArgs args)
        {
          try
          {
            if (tree.Nodes[0].Nodes.Count > 0)
            {
                sr = new StreamWriter(Application.StartupPath + @"\Resources\custom_snippets.xml.tmp",false, Encoding.UTF8);
                sr.WriteLine("<Snippets_Index>");
                tree.SuspendUpdate();
                // Each top-level node's children are written, but not the node itself; the
                // Snippets_Index wrapper written above stands for it.
                foreach (RadTreeNode rootNode in tree.Nodes)
                {
                    Serialize(rootNode.Nodes);}
              
                sr.WriteLine("</Snippets_Index>");
                sr.Close();
                File.Copy(Application.StartupPath + @"\Resources\custom_snippets.xml.tmp", Application.StartupPath + @"\Resources\custom_snippets.xml", true);
                File.Delete(Application.StartupPath + @"\Resources\custom_snippets.xml.tmp");

            } else { File.Copy(Application.StartupPath + @"\Resources\default_snippets.xml",Application.StartupPath + @"\Resources\custom_snippets.xml",true); }

              }
           catch  { }
           finally
         {
           // Close runs here too, so the temp file is not left open when writing fails partway.
           // Closing a writer that is already closed does nothing.
           if(sr!=null)
             {sr.Close();}
          
         }
        }
        





/// <summary>
/// The code of a snippet's Tag, "&lt;tag&gt;name|description|code&lt;/tag&gt;": everything after the
/// second '|', cut at the last "&lt;/" to drop the closing tag, so a code holding '|' or '&lt;' is kept
/// whole.
/// </summary>
internal static string SnippetCode(string tag)
{
    // Split with a count of 3 leaves any further '|' inside the code part.
    // <Loop>For|Repeats|a|b</Loop> splits into <Loop>For, Repeats and a|b</Loop>, and cutting at
    // the last </ gives a|b. With fewer than two '|' there is no third part, and indexing throws.
    string code = tag.Trim().Split(new char[] { '|' }, 3)[2];
    int end = code.LastIndexOf("</", StringComparison.Ordinal);
    return end >= 0 ? code.Substring(0, end) : code;
}

/// <summary>
/// Get and set only pass through to the static field. The constructor does not assign it.
/// </summary>
public static SnippetsForm Instance
        {
            get { return instance; }
            set { instance = value; }
        }

/// <summary>
/// The "Priberix" theme is set in the constructor and is replaced by "Dialog" once the form is shown.
/// </summary>
private void SnippetsForm_Shown(object sender, EventArgs e)
{ this.ThemeName="Dialog";}

/// <summary>
/// Writes nodes depth-first into sr, one line per element, in three shapes. A folder with children
/// becomes an opening tag, its contents and a closing tag. A snippet becomes a single element
/// rebuilt from its Tag. A node with neither children nor Tag becomes &lt;name&gt;||&lt;/name&gt;.
/// </summary>
private void Serialize(RadTreeNodeCollection nodes)
{    
    string T;
    foreach (RadTreeNode node in  nodes)
    { 
        // A node with children is written as a folder even if it has a Tag.
        if(node.Nodes.Count >0)
        {
                        // Text is escaped in place, so after saving the tree shows names such as
                        // "My_0x2Eitem". The escapes are "0x" plus the character's hex code, which
                        // addTreeNode reverses. For example, "a.b c" becomes "a0x2Eb_c". What is
                        // still no XML name (a leading digit, as in "3D" or "0x28") is then
                        // encoded by XmlConvert, which addTreeNode decodes first.
                        node.Text  =node.Text.Replace(' ','_');
                        node.Text  =node.Text.Replace(":","0x3A");
                        node.Text  =node.Text.Replace(";","0x3B");
                        node.Text  =node.Text.Replace("<","0x3C");
                        node.Text  =node.Text.Replace("=","0x3D");
                        node.Text  =node.Text.Replace(">","0x3E");
                        node.Text  =node.Text.Replace("'","0x27");
                        node.Text  =node.Text.Replace("@","0x40");
                        node.Text  =node.Text.Replace("[","0x5B");
                        node.Text  =node.Text.Replace("/","0x2F");
        
                        node.Text  =node.Text.Replace("]","0x5D");
                        node.Text  =node.Text.Replace("?","0x3F");
                        node.Text  =node.Text.Replace("%","0x25");
            
                        node.Text  =node.Text.Replace("!","0x21");
                        node.Text  =node.Text.Replace("\"","0x22");
                        node.Text  =node.Text.Replace("#","0x23");
                        node.Text  =node.Text.Replace("$","0x24");
                        node.Text  =node.Text.Replace("&","0x26");
                        node.Text  =node.Text.Replace("(","0x28");
                        node.Text  =node.Text.Replace(")","0x29");
                        node.Text  =node.Text.Replace("*","0x2A");
                        node.Text  =node.Text.Replace("+","0x2B");
                        node.Text  =node.Text.Replace(",","0x2C");
                        node.Text  =node.Text.Replace("-","0x2D");
                        node.Text  =node.Text.Replace(".","0x2E");
                        node.Text  =node.Text.Replace("^","0x5E");
                        node.Text  =node.Text.Replace("{","0x7B");
                        node.Text  =node.Text.Replace("|","0x7C");
                        node.Text  =node.Text.Replace("}","0x7D");
                        node.Text  =node.Text.Replace("~","0x7E");
                        node.Text  =XmlConvert.EncodeName(node.Text);
                        sr.WriteLine("<" + node.Text + ">");
                        Serialize(node.Nodes);
                 sr.WriteLine("</" + (string)node.Text  + ">" );
           
        }else if ( node.Tag != null)
    {    T = '<'+((string)node.Tag).Substring(1, ((string)node.Tag).IndexOf('>')) +node.Text.Replace("&","&amp;").Replace("<","&lt;").Replace(">","&gt;") + '|' + ((string) node.Tag).Split(new char[]{'|'})[1].Replace("&","&amp;").Replace("<","&lt;").Replace(">","&gt;")+ '|' + SnippetCode((string)node.Tag).Replace("&","&amp;").Replace("<","&lt;").Replace(">","&gt;") + "</" + ((string)node.Tag).Substring(1, ((string)node.Tag).IndexOf('>')) ;
        
        // T is rebuilt from the Tag's element name, the current label and the Tag's description
        // and code. Substring(1, IndexOf('>')) keeps the name together with its '>', so Tag
        // <Loop>For|Repeats|for i</Loop> with label For gives the same line back. A renamed
        // snippet is saved under its new label. & is escaped before < and >, so their entities are
        // not escaped twice.
        node.Tag = T;
        
       
        sr.WriteLine(node.Tag.ToString()); 
      }else{
                        // A node with no children and no Tag is a new or emptied folder. Its label
                        // is escaped as in the folder branch above, and it is written with || as
                        // its content, the marker addTreeNode reads as an empty folder.
                        node.Text  =node.Text.Replace(' ','_');
                        node.Text  =node.Text.Replace(":","0x3A");
                        node.Text  =node.Text.Replace(";","0x3B");
                        node.Text  =node.Text.Replace("<","0x3C");
                        node.Text  =node.Text.Replace("=","0x3D");
                        node.Text  =node.Text.Replace(">","0x3E");
                        node.Text  =node.Text.Replace("'","0x27");
                        node.Text  =node.Text.Replace("@","0x40");
                        node.Text  =node.Text.Replace("[","0x5B");
                        node.Text  =node.Text.Replace("/","0x2F");
        
                        node.Text  =node.Text.Replace("]","0x5D");
                        node.Text  =node.Text.Replace("?","0x3F");
                        node.Text  =node.Text.Replace("%","0x25");
            
                        node.Text  =node.Text.Replace("!","0x21");
                        node.Text  =node.Text.Replace("\"","0x22");
                        node.Text  =node.Text.Replace("#","0x23");
                        node.Text  =node.Text.Replace("$","0x24");
                        node.Text  =node.Text.Replace("&","0x26");
                        node.Text  =node.Text.Replace("(","0x28");
                        node.Text  =node.Text.Replace(")","0x29");
                        node.Text  =node.Text.Replace("*","0x2A");
                        node.Text  =node.Text.Replace("+","0x2B");
                        node.Text  =node.Text.Replace(",","0x2C");
                        node.Text  =node.Text.Replace("-","0x2D");
                        node.Text  =node.Text.Replace(".","0x2E");
                        node.Text  =node.Text.Replace("^","0x5E");
                        node.Text  =node.Text.Replace("{","0x7B");
                        node.Text  =node.Text.Replace("|","0x7C");
                        node.Text  =node.Text.Replace("}","0x7D");
                        node.Text  =node.Text.Replace("~","0x7E");
                        node.Text  =XmlConvert.EncodeName(node.Text);
    sr.WriteLine("<" + node.Text  + ">" +"||"+ "</" + node.Text  + ">" );
         
              }
    }
}
        }
    }
