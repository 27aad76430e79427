/*
 * Exports the current 3D scene as a folder that a browser can open. A save dialog picks the
 * target, and the method creates a folder named after the chosen file, with an Elements subfolder.
 * Depending on the dialog checkboxes, it then copies catalogue folders, writes an HTML page and
 * its control script, copies stock images, scripts and styles from the program's WEB folder, saves
 * the model and renders a preview. The page, script, model and preview share one base name: the
 * title plus the attribute text. Element ids written into the page must match the ids the
 * generated script handles.
 */
#region Using directives

using System;
using System.Drawing;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
#endregion

namespace JallaLin
{

  #region SaveToWebWindow
  internal partial class SaveToWebWindow : CustomToolWindow
  {

    /// <summary>
    /// Builds the whole web package from the dialog settings. The steps are: copy the catalogue,
    /// write the HTML and the control script, copy the player assets, save the model, render the
    /// preview, and finally list any catalogue files containing '#'.
    /// </summary>
    private void saveWeb()
    {
      // Everything below runs inside one handler. Any exception, such as a missing source folder
      // or a locked file, stops the export at that point and is shown by the catch at the end.
      // Folders and files already written before the failure stay on disk, so a failed export can
      // leave a partly built package behind.
      try
      {
        // Both the name and the title are required. The name becomes the file and folder name, and
        // the title is used in every generated file name.
        if (NameBox.Text == "" || TitleBox.Text == "")
        {
          //Set the theme name
          RadMessageBox.SetThemeName("Dialog");
          // The message box offers only an OK button, so in normal use the result is OK and the
          // method returns before any save dialog opens. The theme name set just before applies to
          // this box and to the error box in the catch.
          if (RadMessageBox.Show("No Title or Name!", "Not allowed Input", MessageBoxButtons.OK, RadMessageIcon.Error) == DialogResult.OK)
          {
            return;
          }
        }
        else
        {
          // The filter accepts every file type, so the extension comes from the suggested file
          // name set below, not from the filter. The initial folder is the stored web path when
          // one exists, otherwise the general path.
          SaveFileDialog sfd = new SaveFileDialog() { Filter = "All files (*.*)|*.*", FilterIndex = 1, InitialDirectory = Designer.Instance.PriberixSettings.PathWeb != string.Empty ? Designer.Instance.PriberixSettings.PathWeb : Designer.Instance.PriberixSettings.Path };
          // Counts the shading buttons written so far. It is read only to decide whether a
          // separator image goes before the next shading button, and is not used after the toolbar
          // is written.
          int buttons_count = 0;
          // The suggested name is the entered name plus the configured HTML extension. For a name
          // Demo and an extension htm this gives Demo.htm. The user may still change it in the
          // dialog, and the chosen name, not NameBox, decides the folder and page names used
          // below.
          sfd.FileName = NameBox.Text + "." + OptionsForm.htmlextButton_text;
          // Cancelling the dialog skips the whole export without a message. Nothing has been
          // created or changed at that point, and the stored web path is left as it was.
          if (sfd.ShowDialog() == DialogResult.OK)
          {
            // Remembers the folder so the next export opens there. When no web folder has been
            // stored yet, the general path is used instead.
            Designer.Instance.PriberixSettings.PathWeb = Path.GetDirectoryName(sfd.FileName);

            // The output folder is the chosen file name without its extension, placed in the
            // chosen directory. The HTML file is then written inside that folder.
            String path = Path.GetDirectoryName(sfd.FileName) + "\\" + Path.GetFileNameWithoutExtension(sfd.FileName);

            // Elements holds everything the page refers to (scripts, styles, images, model and
            // catalogue). The page itself sits beside it in a folder named after the chosen file.
            if (!Directory.Exists(path + "\\Elements"))
            {
              // For a chosen file C:\Out\Demo.htm the folders made are C:\Out\Demo and
              // C:\Out\Demo\Elements, because CreateDirectory also creates missing parent folders.
              // This runs whatever boxes are checked, so the model and preview blocks further down
              // always find Elements in place.
              Directory.CreateDirectory(path + "\\Elements");
            }

            // Set when at least one catalogue file whose destination path holds both '#' and kmo
            // is recorded. It decides whether the warning dialog opens at the very end, after the
            // model and preview have been saved.
            bool Catalogue_file_existing = false;
            // Holds one preformatted text line per recorded file, each ending in CR LF, in the
            // order the files are copied. The whole list is handed to the warning form at the end.
            ArrayList Catalogue = new ArrayList();

            #region If Save WebPage
            // The catalogue copy, the HTML page, the script and the asset copies are all written
            // only when saving the web page is checked. The model save and the preview below run
            // on their own flags.
            if (CheckSaveWebPage.Checked)
            {
              // Stock button images are copied here later from the WEB folder. The folder is
              // created only when the page is written, and the copy step checks that it exists
              // before copying.
              if (!Directory.Exists(path + "\\Elements\\images"))
              {
                Directory.CreateDirectory(path + "\\Elements\\images");
              }



            #region Catalogue part
            // The catalogue dialog must exist, hold at least one item and be enabled by its
            // checkbox. The checks run left to right and stop at the first false one, so a missing
            // dialog instance is never dereferenced. The same three conditions are tested again
            // when the page is written, so the copied folders and the catalogue column appear
            // together.
            if (CatalogueDialog.Instance != null && CatalogueDialog.Instance.list.Items.Count > 0 && CatalogueLabel.Checked)
            {
              // Each list item gives a source folder in its Value and a kind in its Tag. For
              // objects its Text also names the target subfolder, which later becomes an option
              // label and a div id in the page.
              foreach (RadListBoxItem item in CatalogueDialog.Instance.list.Items)
              {
                // Only files directly in the source folder are taken; subfolders are not copied. A
                // folder that does not exist throws, and the export ends through the outer handler
                // after the earlier items have already been copied.
                String[] files = Directory.GetFiles(item.Value.ToString());
                String Destination;
                // Objects go into a subfolder named after the catalogue item, while all materials
                // share one Materials folder. Material files with equal names from different items
                // therefore overwrite one another.
                if (item.Tag.ToString() == "Objects" || item.Tag.ToString() == "objects")
                {
                  // The kind test matches only the exact spellings Objects and objects. Any other
                  // tag, for example OBJECTS, sends the item to Materials. The shared Objects
                  // folder is created first, and the item's own subfolder is created a few lines
                  // below.
                  if (!Directory.Exists(path + "\\Elements\\Objects"))
                    Directory.CreateDirectory(path + "\\Elements\\Objects");
                  Destination = path + "\\Elements\\Objects";
                  // For an item whose Text is Chairs the destination is
                  // path\Elements\Objects\Chairs. The folder name later appears unchanged as a
                  // select option value, a panel div id and part of every thumbnail and drag path
                  // in that group.
                  Destination += "\\" + item.Text;
                }
                else
                {
                  if (!Directory.Exists(path + "\\Elements\\Materials"))
                    Directory.CreateDirectory(path + "\\Elements\\Materials");
                  // Every material item targets this one folder, so the page later shows all
                  // materials together in a single panel, whatever item they came from.
                  Destination = path + "\\Elements\\Materials";
                }

                // Creates the per-item object folder. For materials the folder was already created
                // just above, so this test finds it and does nothing.
                if (!Directory.Exists(Destination))
                {
                  Directory.CreateDirectory(Destination);
                }

                // Copies every file, model files and preview images alike. The page later pairs
                // each image with a model file of the same base name, so both must be present in
                // the source folder for a thumbnail to drag a real model.
                foreach (string s in files)
                {
                  // fileName keeps its extension, so destFile is the full destination path. That
                  // same path is used both for the '#' test and as the copy target.
                  string fileName = Path.GetFileName(s);
                  string destFile = Path.Combine(Destination, fileName);
                  // Only file names containing '#' that look like model files are recorded. The
                  // recorded list is shown to the user in a warning once the export finishes. All
                  // files are still copied either way.
                  if (destFile.Contains("#"))
                  {
                    // Both tests look at the whole destination path, not only at the extension. A
                    // file Lamp#1.kmo is recorded, while Lamp#1.png is copied without being
                    // recorded.
                    if (destFile.Contains("kmo") || destFile.Contains("kmo_b64"))
                    {
                      // The display name is the file's base name up to the first occurrence of the
                      // separator string, or the whole base name when the separator is absent.
                      if (Destination.Contains("Materials"))
                        Catalogue.Add("Materials: file = " + Path.GetFileName(fileName) + "   name = " + Path.GetFileNameWithoutExtension(fileName).Split(new string[] { OptionsForm.fileExtensionMG_string }, StringSplitOptions.None)[0] + "\r\n");
                      else
                        Catalogue.Add("Objects: file = " + Path.GetFileName(fileName) + "   name = " + Path.GetFileNameWithoutExtension(fileName).Split(new string[] { OptionsForm.fileExtension_string }, StringSplitOptions.None)[0] + "\r\n");
                      // Set once any file is recorded, and it stays set for the rest of this call.
                      Catalogue_file_existing = true;
                    }
                  }
                  // The overwrite flag is set, so exporting again into the same folder replaces
                  // earlier copies.
                  File.Copy(s, destFile, true);
                  // Pumps the message loop between copies so the window keeps repainting during
                  // long copies.
                  Application.DoEvents();
                }
              }
            }
            #endregion



            // The page is written to the chosen file name inside the output folder.
            StreamWriter writer = new StreamWriter(path + "\\" + Path.GetFileName(sfd.FileName));
            #region Write .htm file

            // The page is built from literal strings, one line at a time. Tables are nested
            // several levels deep, and every tag opened inside a conditional branch is closed in a
            // matching branch further down. Changing one branch means checking its partner so the
            // markup stays balanced.
            writer.WriteLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            writer.WriteLine("<html xmlns=\"http://www.w3.org/1999/xhtml\">");

            writer.WriteLine();
            writer.WriteLine("<head>");
            writer.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=windows-1252\"/>");
            // style.css is not generated here. The link resolves only if a file of that name is
            // among the style sheets copied from the WEB styles folder later in this method.
            writer.WriteLine("<link rel=\"stylesheet\" type=\"text/css\" href=\"./Elements/style.css\" >");
            writer.WriteLine("<title>" + TitleBox.Text + "</title>");
            // The generated script written below does not define CreatePriberix3DPlayer, which the
            // body calls, so it has to come from the stock scripts copied from the WEB js folder.
            // This tag loads before the generated script.
            writer.WriteLine("\t<script language=\"JavaScript\" src=\"./Elements/Priberix3DPlayer.js\" type=\"text/javascript\"></script>");
            // The script name is built from the title plus the attribute text. It must match the
            // .js file written below and the .kmo and preview names, which are built the same way.
            writer.WriteLine("    <script language=\"JavaScript\" src=\"./Elements/" + TitleBox.Text + OptionsForm.attributeBox_text + ".js\" type=\"text/javascript\"></script>");
            writer.WriteLine("</head>");
            writer.WriteLine();
            writer.WriteLine("<body>");
            // The outer full-width table wraps the whole page. Its single cell holds a table whose
            // first row places the optional catalogue cell beside the viewer cell.
            writer.WriteLine("<table style=\"width: 100%\" cellspacing=\"0\" cellpadding=\"10\">");
            writer.WriteLine("  <tr>");//Write line for catalogue and priberix player
            writer.WriteLine("\t <td>");
            writer.WriteLine("<table border=\"0\" cellpadding=\"0\" cellspacing=\"10\">");
            writer.WriteLine("\t\t<tr style=\"text-align:justify\">");
            // Writes the catalogue cell: a select box listing the groups and, under it, one
            // scrollable div per group. The condition repeats the one used for copying, so the
            // cell appears only when folders were copied in this export.
            if (CatalogueDialog.Instance != null && CatalogueDialog.Instance.list.Items.Count > 0 && CatalogueLabel.Checked)//write catalogue
            {
              writer.WriteLine("\t\t\t<td style=\"vertical-align:top; background-color: #EDEDED; width: 290px;\">");
              writer.WriteLine("\t\t\t <table border=\"0\" cellpadding=\"8\" width=\"100%\">");
              writer.WriteLine("\t\t\t        <tr>");
              writer.WriteLine("\t\t\t           <td style=\"width: 266px\">");
              // Changing the selection calls SH_faq with the option value. That value is the
              // folder name and therefore also the id of that group's div, which is how the script
              // finds the panel to show.
              writer.WriteLine("                     <select class=\"select\"style=\" width:264px\" class=\"select\" id=\"Select1\" name=\"D1\"onchange=\"javascript:SH_faq(this.options[this.selectedIndex].value)\">");
              // Counts the options written so far. Only the option written while it is 0 gets the
              // selected attribute, so exactly one option starts selected.
              int count = 0;
              // Materials go first and get one panel. Each Objects subfolder gets its own option
              // and panel, in the order GetDirectories returns them.
              if (Directory.Exists(path + "//Elements//Materials"))
              {
                // Set a default value for the first folder 
                if (count == 0)
                {
                  // The option value is the last segment of "./Elements/Materials", that is
                  // "Materials". That is the same text the Materials panel uses as its div id.
                  writer.WriteLine("                 <option selected=\"selected\" value=\"" + "./Elements/Materials".Split('/', '\\').GetValue("./Elements/Materials".Split('/', '\\').Length - 1) + "\">" + "./Elements/Materials".Split('/', '\\').GetValue("./Elements/Materials".Split('/', '\\').Length - 1) + "</option>");
                }
                else
                {
                  writer.WriteLine("                 <option value=\"" + "./Elements/Materials".Split('/', '\\').GetValue("./Elements/Materials".Split('/', '\\').Length - 1) + "\">" + "./Elements/Materials".Split('/', '\\').GetValue("./Elements/Materials".Split('/', '\\').Length - 1) + "</option>");
                }
                // Materials, when its folder exists, is always written first and so is always the
                // selected option.
                count++;
              }
              // Object groups follow Materials. When there is no Materials folder, count is still
              // 0 here and the first object folder becomes the selected option.
              if (Directory.Exists(path + "//Elements//Objects"))
              {
                // Objects are copied one folder per catalogue item (Elements\Objects\<item text>).
                // Each such folder therefore becomes its own selectable group.
                foreach (String dir in Directory.GetDirectories(path + "//Elements//Objects"))
                {
                  if (count == 0)
                  {
                    // For a folder path ending in \Objects\Chairs, splitting on both slash kinds
                    // and taking the last segment gives Chairs. That text is used for both the
                    // option value and its label.
                    writer.WriteLine("                 <option selected=\"selected\" value=\"" + dir.Split('/', '\\').GetValue(dir.Split('/', '\\').Length - 1) + "\">" + dir.Split('/', '\\').GetValue(dir.Split('/', '\\').Length - 1) + "</option>");
                  }
                  else
                  {
                    writer.WriteLine("                 <option value=\"" + dir.Split('/', '\\').GetValue(dir.Split('/', '\\').Length - 1) + "\">" + dir.Split('/', '\\').GetValue(dir.Split('/', '\\').Length - 1) + "</option>");
                  }
                  count++;
                }
              }
              writer.WriteLine("                 </select>");
              writer.WriteLine("\t\t\t           </td>");
              writer.WriteLine("\t\t\t        </tr>");
              writer.WriteLine("\t\t\t        <tr>");
              writer.WriteLine("\t\t\t           <td  style=\"width: 266px\">");
              // Cycle through each subdirectory
              count = 0;
              // A scratch list reused for every panel. It is filled with one folder's files,
              // filtered, written out as thumbnails and then cleared before the next folder.
              ArrayList tmp_array = new ArrayList();
              {
                if (Directory.Exists(path + "//Elements//Materials"))
                {
                  // The path mixes doubled forward slashes with backslashes. Splitting
                  // ...//Elements//Materials on both separators gives Elements, an empty segment
                  // and Materials, so the last segment is still Materials, which becomes the div
                  // id.
                  string subdirectory = path + "//Elements//Materials";
                  // A second tool row only appears when instance tools are shown. The larger
                  // height applies only when instance tools and camera tools are both written,
                  // matching the rows emitted further down.
                  if (OptionsForm.instanceRotateChk_bool || OptionsForm.moveHorizontalPlaneChk_bool || ((OptionsForm.moveVerticalChk_bool || OptionsForm.sizeChk_bool) && IncludeTools.Checked))
                  {
                    // When IncludeTools is unchecked, the instance flags alone can still pass the
                    // outer test. No tool rows are written in that case, so the single-row height
                    // below is used.
                    if (IncludeTools.Checked)
                    {
                      if (OptionsForm.orbitChk_bool || OptionsForm.orbitCenterChk_bool || OptionsForm.rotateChk_bool || OptionsForm.panChk_bool || OptionsForm.naturalMoveChk_bool || OptionsForm.walkChk_bool)
                      {
                        // The panel height follows the player height so the catalogue scrolls
                        // beside the player rather than stretching the page. A player 400 px high
                        // with both camera and instance tool rows gives 400 + 53 + 140 + 27 = 620
                        // px. With a single tool row it gives 400 + 53 + 70 + 13 = 536 px.
                        writer.WriteLine("                        <div  id=\"" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "\" style=\"height: " + (PlayerSize.IsChecked ? (HeightBox.Value + 53 + 140 + 27).ToString() : (Model.Active.Control.Height + 53 + 140 + 27).ToString()) + "px;overflow: auto; display:" + (count > 0 ? "none;" : "block;") + "\">");
                      }
                      else
                      {
                        // Instance tools are on but no camera tool is: only one tool row is
                        // written, so the single-row height applies.
                        writer.WriteLine("                        <div  id=\"" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "\" style=\"height: " + (PlayerSize.IsChecked ? (HeightBox.Value + 53 + 70 + 13).ToString() : (Model.Active.Control.Height + 53 + 70 + 13).ToString()) + "px;overflow: auto; display:" + (count > 0 ? "none;" : "block;") + "\">");
                      }
                    }
                    else
                    {
                      // IncludeTools is unchecked, so no tool rows are written, yet the same
                      // single-row height is used. A 300 px player gives 300 + 53 + 70 + 13 = 436
                      // px.
                      writer.WriteLine("                        <div  id=\"" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "\" style=\"height: " + (PlayerSize.IsChecked ? (HeightBox.Value + 53 + 70 + 13).ToString() : (Model.Active.Control.Height + 53 + 70 + 13).ToString()) + "px;overflow: auto; display:" + (count > 0 ? "none;" : "block;") + "\">");
                    }
                  }
                  else
                  {
                    // No instance tool flag is in effect, so the single-row height is used even
                    // when a row of camera tools is written.
                    writer.WriteLine("                        <div  id=\"" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "\" style=\"height: " + (PlayerSize.IsChecked ? (HeightBox.Value + 53 + 70 + 13).ToString() : (Model.Active.Control.Height + 53 + 70 + 13).ToString()) + "px;overflow: auto; display:" + (count > 0 ? "none;" : "block;") + "\">");
                  }
                  // Thumbnails sit in a full-width table with 4 px spacing, inside the scrolling
                  // div opened just above.
                  writer.WriteLine("                         <table style=\"width: 100%; \" cellspacing=\"4\">");
                  // get array of files in this subdirectory
                  tmp_array.AddRange(Directory.GetFiles(subdirectory));
                  // Only preview images stay in the list. Model files are dropped because the drag
                  // handlers point at them by name instead of showing them. The loop runs over a
                  // copy so that removing entries does not disturb the enumeration.
                  foreach (string item in tmp_array.ToArray())
                  {
                    // GetExtension includes the dot, so .kmo and .kmo_b64 both contain kmo and are
                    // dropped. Any other extension, not only images, stays in the list and is
                    // written as an img element.
                    if (Path.GetExtension(item).Contains("kmo"))
                      tmp_array.Remove(item);
                  }
                  // Three images per table row. For 7 files, rows start at i = 0, 3 and 6, and the
                  // last row holds a single cell. The i + 1 and i + 2 checks stop reading past the
                  // end.
                  for (int i = 0; i < tmp_array.Count; i += 3)
                  {
                    // Each pass writes one row with up to three cells, taken from positions i, i +
                    // 1 and i + 2.
                    writer.WriteLine("                             <tr>");
                    writer.WriteLine("                               <td>");
                    // Each thumbnail is dragged as its model file with the same base name. A .kmo
                    // file is used if present, otherwise the .kmo_b64 name. The item name passed
                    // on is the base name cut at the first occurrence of the materials separator
                    // string.
                    writer.WriteLine("\t\t\t\t\t                  <img draggable=\"true\" style=\"width:80px; height:80px;cursor:pointer;\"id=\"" + Path.GetFileNameWithoutExtension(tmp_array[i].ToString()) + "\" src=\"./Elements/Materials/" + Path.GetFileName(tmp_array[i].ToString()) + "\" ondragstart=\"javascript:dragStartMaterialHandler(event,'./Elements/Materials/" + (File.Exists(path + "/Elements/Materials/" + Path.GetFileNameWithoutExtension(tmp_array[i].ToString()) + ".kmo") ? (Path.GetFileNameWithoutExtension(tmp_array[i].ToString()) + ".kmo") : (Path.GetFileNameWithoutExtension(tmp_array[i].ToString()) + ".kmo_b64")) + "','" + Path.GetFileNameWithoutExtension(tmp_array[i].ToString()).Split(new string[] { OptionsForm.fileExtensionMG_string }, StringSplitOptions.None)[0] + "')\"/>");
                    writer.WriteLine("                               </td>");
                    // The second cell is written only when another file remains. With 2 files, a
                    // single row with two cells is written and the third cell is left out.
                    if (i + 1 < tmp_array.Count)
                    {
                      writer.WriteLine("                               <td>");
                      writer.WriteLine("\t\t\t\t\t                  <img draggable=\"true\" style=\"width:80px; height:80px;cursor:pointer;\"id=\"" + Path.GetFileNameWithoutExtension(tmp_array[i + 1].ToString()) + "\" src=\"./Elements/Materials/" + Path.GetFileName(tmp_array[i + 1].ToString()) + "\" ondragstart=\"javascript:dragStartMaterialHandler(event,'./Elements/Materials/" + (File.Exists(path + "/Elements/Materials/" + Path.GetFileNameWithoutExtension(tmp_array[i + 1].ToString()) + ".kmo") ? (Path.GetFileNameWithoutExtension(tmp_array[i + 1].ToString()) + ".kmo") : (Path.GetFileNameWithoutExtension(tmp_array[i + 1].ToString()) + ".kmo_b64")) + "','" + Path.GetFileNameWithoutExtension(tmp_array[i + 1].ToString()).Split(new string[] { OptionsForm.fileExtensionMG_string }, StringSplitOptions.None)[0] + "')\"/>");
                      writer.WriteLine("                               </td>");
                    }
                    // The third cell is written only when a third file remains in this pass.
                    if (i + 2 < tmp_array.Count)
                    {
                      writer.WriteLine("                               <td>");
                      writer.WriteLine("\t\t\t\t\t                  <img draggable=\"true\" style=\"width:80px; height:80px;cursor:pointer;\"id=\"" + Path.GetFileNameWithoutExtension(tmp_array[i + 2].ToString()) + "\" src=\"./Elements/Materials/" + Path.GetFileName(tmp_array[i + 2].ToString()) + "\" ondragstart=\"javascript:dragStartMaterialHandler(event,'./Elements/Materials/" + (File.Exists(path + "/Elements/Materials/" + Path.GetFileNameWithoutExtension(tmp_array[i + 2].ToString()) + ".kmo") ? (Path.GetFileNameWithoutExtension(tmp_array[i + 2].ToString()) + ".kmo") : (Path.GetFileNameWithoutExtension(tmp_array[i + 2].ToString()) + ".kmo_b64")) + "','" + Path.GetFileNameWithoutExtension(tmp_array[i + 2].ToString()).Split(new string[] { OptionsForm.fileExtensionMG_string }, StringSplitOptions.None)[0] + "')\"/>");
                      writer.WriteLine("                               </td>");
                    }
                    writer.WriteLine("                             </tr>");
                  }
                  writer.WriteLine("\t\t\t                     </table>");
                  // Closes the panel div opened before the table, so each group is one
                  // self-contained div that SH_faq can show or hide.
                  writer.WriteLine("\t\t\t                   </div>");
                  // The list is shared between panels, so it is cleared after each one. Otherwise
                  // the next panel would repeat the earlier files.
                  tmp_array.Clear();
                  // After the Materials panel count is 1, so every object panel written after it
                  // starts hidden.
                  count++;
                }
                // Object panels come from the same directory listing as the options, taken in the
                // same order. The panel shown first is therefore the one whose option is marked
                // selected.
                if (Directory.Exists(path + "//Elements//Objects"))
                {
                  // Each object subfolder gets its own panel. Its id is the folder's last path
                  // segment, the same text used as that group's option value.
                  foreach (string subdirectory in Directory.GetDirectories(path + "//Elements//Objects"))
                  {
                    // Panel heights follow the same rules as for the Materials panel, so all
                    // panels share one height.
                    if (OptionsForm.instanceRotateChk_bool || OptionsForm.moveHorizontalPlaneChk_bool || ((OptionsForm.moveVerticalChk_bool || OptionsForm.sizeChk_bool) && IncludeTools.Checked))
                    {
                      if (IncludeTools.Checked)
                      {
                        if (OptionsForm.orbitChk_bool || OptionsForm.orbitCenterChk_bool || OptionsForm.rotateChk_bool || OptionsForm.panChk_bool || OptionsForm.naturalMoveChk_bool || OptionsForm.walkChk_bool)
                        {
                          // With a 500 px player and both camera and instance rows, the height is
                          // 500 + 53 + 140 + 27 = 720 px.
                          writer.WriteLine("                        <div id=\"" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "\" style=\"height: " + (PlayerSize.IsChecked ? (HeightBox.Value + 53 + 140 + 27).ToString() : (Model.Active.Control.Height + 53 + 140 + 27).ToString()) + "px;overflow: auto; display:" + (count > 0 ? "none;" : "block;") + "\">");
                        }
                        else
                        {
                          writer.WriteLine("                        <div id=\"" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "\" style=\"height: " + (PlayerSize.IsChecked ? (HeightBox.Value + 53 + 70 + 13).ToString() : (Model.Active.Control.Height + 53 + 70 + 13).ToString()) + "px;overflow: auto; display:" + (count > 0 ? "none;" : "block;") + "\">");
                        }
                      }
                      else
                      {
                        writer.WriteLine("                        <div id=\"" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "\" style=\"height: " + (PlayerSize.IsChecked ? (HeightBox.Value + 53 + 70 + 13).ToString() : (Model.Active.Control.Height + 53 + 70 + 13).ToString()) + "px;overflow: auto; display:" + (count > 0 ? "none;" : "block;") + "\">");
                      }
                    }
                    else
                    {
                      writer.WriteLine("                        <div id=\"" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "\" style=\"height: " + (PlayerSize.IsChecked ? (HeightBox.Value + 53 + 70 + 13).ToString() : (Model.Active.Control.Height + 53 + 70 + 13).ToString()) + "px;overflow: auto; display:" + (count > 0 ? "none;" : "block;") + "\">");
                    }
                    // Same table layout as the Materials panel.
                    writer.WriteLine("                         <table style=\"width: 100%; \" cellspacing=\"4\">");
                    // get array of files in this subdirectory
                    tmp_array.AddRange(Directory.GetFiles(subdirectory));
                    // Same filtering as for materials: model files are dropped and everything else
                    // becomes a thumbnail.
                    foreach (string item in tmp_array.ToArray())
                    {
                      if (Path.GetExtension(item).Contains("kmo"))
                        tmp_array.Remove(item);
                    }
                    // Rows of three, as in the Materials panel.
                    for (int i = 0; i < tmp_array.Count; i += 3)
                    {
                      writer.WriteLine("                             <tr>");
                      writer.WriteLine("                               <td>");
                      // The object path includes the subfolder name, so the drag source stays
                      // inside the group folder the thumbnail came from. Object names are cut at
                      // fileExtension_string instead of the materials separator.
                      writer.WriteLine("\t\t\t\t\t                  <img draggable=\"true\" style=\"width:80px; height:80px;cursor:pointer;\"id=\"" + Path.GetFileNameWithoutExtension(tmp_array[i].ToString()) + "\" src=\"./Elements/Objects/" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "/" + Path.GetFileName(tmp_array[i].ToString()) + "\" ondragstart=\"javascript:dragStartHandler(event,'./Elements/Objects/" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "/" + (File.Exists(path + "/Elements/Objects/" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "/" + Path.GetFileNameWithoutExtension(tmp_array[i].ToString()) + ".kmo") ? (Path.GetFileNameWithoutExtension(tmp_array[i].ToString()) + ".kmo") : (Path.GetFileNameWithoutExtension(tmp_array[i].ToString()) + ".kmo_b64")) + "','" + Path.GetFileNameWithoutExtension(tmp_array[i].ToString()).Split(new string[] { OptionsForm.fileExtension_string }, StringSplitOptions.None)[0] + "')\"/>");
                      writer.WriteLine("                               </td>");
                      if (i + 1 < tmp_array.Count)
                      {
                        writer.WriteLine("                               <td>");
                        // The second and third cells repeat the first with i + 1 and i + 2. Each
                        // one checks File.Exists in the destination folder, so the choice between
                        // .kmo and .kmo_b64 depends on what that folder holds at export time,
                        // including files left from earlier exports.
                        writer.WriteLine("\t\t\t\t\t                  <img draggable=\"true\" style=\"width:80px; height:80px;cursor:pointer;\"id=\"" + Path.GetFileNameWithoutExtension(tmp_array[i + 1].ToString()) + "\" src=\"./Elements/Objects/" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "/" + Path.GetFileName(tmp_array[i + 1].ToString()) + "\" ondragstart=\"javascript:dragStartHandler(event,'./Elements/Objects/" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "/" + (File.Exists(path + "/Elements/Objects/" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "/" + Path.GetFileNameWithoutExtension(tmp_array[i + 1].ToString()) + ".kmo") ? (Path.GetFileNameWithoutExtension(tmp_array[i + 1].ToString()) + ".kmo") : (Path.GetFileNameWithoutExtension(tmp_array[i + 1].ToString()) + ".kmo_b64")) + "','" + Path.GetFileNameWithoutExtension(tmp_array[i + 1].ToString()).Split(new string[] { OptionsForm.fileExtension_string }, StringSplitOptions.None)[0] + "')\"/>");
                        writer.WriteLine("                               </td>");
                      }
                      if (i + 2 < tmp_array.Count)
                      {
                        writer.WriteLine("                               <td>");
                        writer.WriteLine("\t\t\t\t\t                  <img draggable=\"true\" style=\"width:80px; height:80px;cursor:pointer;\"id=\"" + Path.GetFileNameWithoutExtension(tmp_array[i + 2].ToString()) + "\" src=\"./Elements/Objects/" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "/" + Path.GetFileName(tmp_array[i + 2].ToString()) + "\" ondragstart=\"javascript:dragStartHandler(event,'./Elements/Objects/" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "/" + (File.Exists(path + "/Elements/Objects/" + subdirectory.Split('/', '\\').GetValue(subdirectory.Split('/', '\\').Length - 1) + "/" + Path.GetFileNameWithoutExtension(tmp_array[i + 2].ToString()) + ".kmo") ? (Path.GetFileNameWithoutExtension(tmp_array[i + 2].ToString()) + ".kmo") : (Path.GetFileNameWithoutExtension(tmp_array[i + 2].ToString()) + ".kmo_b64")) + "','" + Path.GetFileNameWithoutExtension(tmp_array[i + 2].ToString()).Split(new string[] { OptionsForm.fileExtension_string }, StringSplitOptions.None)[0] + "')\"/>");
                        writer.WriteLine("                               </td>");
                      }
                      writer.WriteLine("                             </tr>");
                    }
                    writer.WriteLine("\t\t\t                     </table>");
                    writer.WriteLine("\t\t\t                   </div>");
                    // Cleared before the next object folder, so each panel lists only its own
                    // files.
                    tmp_array.Clear();
                    // Only the first panel written, while count is 0, gets display:block. All
                    // later panels start with display:none.
                    count++;
                  }
                }
                // Closes the catalogue cell's inner row, table and cell. These closers sit inside
                // the catalogue branch, so nothing is left unbalanced when the catalogue is
                // absent.
                writer.WriteLine("\t\t\t           </td>");
                writer.WriteLine("\t\t\t        </tr>");
                writer.WriteLine("\t\t\t    </table>");
                writer.WriteLine("\t\t\t </td>");
              }
            }
            #endregion
            // The viewer cell holds a nested table: a toolbar row with the shading buttons and the
            // default-view button, then the player row, then optional rows of camera and instance
            // tools.
            writer.WriteLine("\t\t\t<td style=\"background-position: 0px 0px; background-color: #EDEDED; background-repeat: repeat; background-attachment: scroll; vertical-align:top\">");
            writer.WriteLine("\t\t\t <table border=\"0\" cellpadding=\"0\">");
            writer.WriteLine("\t\t\t        <tr>");
            writer.WriteLine("\t\t\t            <td valign=\"top\" class=\"tit_bac\">");
            writer.WriteLine("\t\t\t                <table border=\"0\" cellpadding=\"5\" style=\"border-collapse: collapse\" width=\"100%\">");
            writer.WriteLine("\t\t\t\t                <tr>");
            writer.WriteLine("\t\t\t\t\t                <td style=\" vertical-align:top;\" width=\"48\">");
            // Each shading button needs both its own option flag and the IncludeShadings box. The
            // ids Cube_img1 to Cube_img4 tie each button to its HI_ hidden field and to a case in
            // changeImagesCube, so all three must change together.
            if (OptionsForm.checkWireframe_bool && IncludeShadings.Checked)
            {
              // Hovering swaps in the _Select image unless the button is active. Clicking applies
              // the shading, marks this button active and resets the others.
              writer.WriteLine("\t\t\t\t\t                    <img id=\"Cube_img1\" src=\"./Elements/images/ShadingMode_Wireframe.png\" onmouseover=\"javascript:MouseInImages('Cube_img1','./Elements/images/ShadingMode_Wireframe_Select.png')\"  onmouseout=\"javascript:MouseOutImages('Cube_img1','./Elements/images/ShadingMode_Wireframe.png')\" onclick=\"javascript:render_Wireframe();changeImagesCube('Cube_img1','./Elements/images/ShadingMode_Wireframe_Select.png');\"  alt=\"Wireframe\" style=\"cursor:hand;text-align:left\" title=\"Wireframe\" width=\"48\" height=\"49\" />");
              writer.WriteLine("\t\t\t\t\t                </td>");
              buttons_count++;
            }
            if (OptionsForm.checkSolid_bool && IncludeShadings.Checked)
            {
              // A separator image goes before each shading button except the first. The counter
              // only tracks whether any button has been written yet.
              if (buttons_count > 0)
              {
                // Separator cells are 11 px wide next to 48 px buttons. With all four shading
                // buttons on, three separators are written.
                writer.WriteLine("\t\t\t\t\t                <td style=\" vertical-align:top;\" width=\"11\">");
                writer.WriteLine("\t\t\t\t\t                    <img border=\"0\" src=\"./Elements/images/separatore.gif\" width=\"11\" height=\"50\">");
                writer.WriteLine("\t\t\t\t\t                </td>");
              }
              writer.WriteLine("\t\t\t\t\t                <td style=\" vertical-align:top;\" width=\"48\">");
              writer.WriteLine("\t\t\t\t\t                    <img id=\"Cube_img2\" src=\"./Elements/images/ShadingMode_Flat.png\" onmouseover=\"javascript:MouseInImages('Cube_img2','./Elements/images/ShadingMode_Flat_Select.png')\"  onmouseout=\"javascript:MouseOutImages('Cube_img2','./Elements/images/ShadingMode_Flat.png')\" onclick=\"javascript:render_Flat();changeImagesCube('Cube_img2','./Elements/images/ShadingMode_Flat_Select.png');\" alt=\"Solid\" style=\"cursor:hand; text-align:left\" title=\"Solid\" width=\"48\" height=\"49\" />");
              writer.WriteLine("\t\t\t\t\t                    </td>");
              buttons_count++;
            }
            if (OptionsForm.checkTextured_bool && IncludeShadings.Checked)
            {
              if (buttons_count > 0)
              {
                writer.WriteLine("\t\t\t\t\t                <td style=\" vertical-align:top;\" width=\"11\">");
                writer.WriteLine("\t\t\t\t\t                    <img border=\"0\" src=\"./Elements/images/separatore.gif\" width=\"11\" height=\"50\">");
                writer.WriteLine("\t\t\t\t\t                </td>");
              }
              writer.WriteLine("\t\t\t\t\t                <td style=\" vertical-align:top;\" width=\"48\">");
              writer.WriteLine("\t\t\t\t\t                    <img id=\"Cube_img3\" src=\"./Elements/images/ShadingMode_Textured.png\" onmouseover=\"javascript:MouseInImages('Cube_img3','./Elements/images/ShadingMode_Textured_Select.png')\"  onmouseout=\"javascript:MouseOutImages('Cube_img3','./Elements/images/ShadingMode_Textured.png')\" onclick=\"javascript:render_Textured();changeImagesCube('Cube_img3','./Elements/images/ShadingMode_Textured_Select.png');\" alt=\"Textured\" style=\"cursor:hand; text-align:left\" title=\"Textured\" width=\"48\" height=\"49\" />");
              writer.WriteLine("\t\t\t\t\t                    </td>");
              buttons_count++;
            }
            if (OptionsForm.checkRealistic_bool && IncludeShadings.Checked)
            {
              if (buttons_count > 0)
              {
                writer.WriteLine("\t\t\t\t\t                <td style=\" vertical-align:top;\" width=\"11\">");
                writer.WriteLine("\t\t\t\t\t                    <img border=\"0\" src=\"./Elements/images/separatore.gif\" width=\"11\" height=\"50\">");
                writer.WriteLine("\t\t\t\t\t                </td>");
              }
              writer.WriteLine("\t\t\t\t\t                <td style=\" vertical-align:top;\" width=\"48\">");
              writer.WriteLine("\t\t\t\t\t                    <img id=\"Cube_img4\" src=\"./Elements/images/ShadingMode_Realistic_Select.png\" onmouseover=\"javascript:MouseInImages('Cube_img4','./Elements/images/ShadingMode_Realistic_Select.png')\"  onmouseout=\"javascript:MouseOutImages('Cube_img4','./Elements/images/ShadingMode_Realistic.png')\" onclick=\"javascript:render_Realistic();changeImagesCube('Cube_img4','./Elements/images/ShadingMode_Realistic_Select.png');\" alt=\"Realistic\" style=\"cursor:hand; text-align:left\" title=\"Realistic\" width=\"48\" height=\"49\" />");
              writer.WriteLine("\t\t\t\t\t                    </td>");
              buttons_count++;
            }
            // An empty cell separates the shading buttons from the default-view button.
            writer.WriteLine("\t                                      <td>&nbsp;</td>");
            // The default-view button needs its option and the IncludeCommands box. Clicking it
            // reruns DefaultView_init, which restores the camera, shading and tool the page
            // started with.
            if (OptionsForm.cameraDefaultChk_bool && IncludeCommands.Checked)
            {
              writer.WriteLine("\t            \t\t            <td style=\" vertical-align:top; text-align:right; width: 57px;\">");
              // Its click handler calls only DefaultView_init and never marks the button active.
              // HI_DefaultView_img1 therefore stays 0, and hovering always swaps its image.
              writer.WriteLine("\t\t                                <img  id=\"DefaultView_img1\" src=\"./Elements/images/Camera_DefaultView.png\" onmouseover=\"javascript:MouseInImages('DefaultView_img1','./Elements/images/Camera_DefaultView_Select.png')\" onmouseout=\"javascript:MouseOutImages('DefaultView_img1','./Elements/images/Camera_DefaultView.png')\" onclick=\"javascript:DefaultView_init();\" alt=\"DefaultView\" title=\"DefaultView\" style=\"cursor:hand; float: right;\" width=\"48\" height=\"49\" />");
              writer.WriteLine("\t\t                                </td>");
            }
            writer.WriteLine("\t\t\t                 </tr>");
            writer.WriteLine("\t\t\t       </table>");
            writer.WriteLine("\t\t\t   </td>");
            writer.WriteLine("\t\t   </tr>");
            writer.WriteLine("\t\t<tr>");// Write priberix player
            writer.WriteLine("\t\t\t<td valign=\"top\">");
            writer.WriteLine("          <table cellspacing=\"0\" width=\"100%\" height=\"100%\" >");
            writer.WriteLine("\t\t      <tr>");
            writer.WriteLine("\t\t      <td style=\"text-align: left\">");
            writer.WriteLine("                      <script language=\"JavaScript\" type=\"text/javascript\">");
            // The player takes its size from the dialog when a custom size is checked, otherwise
            // from the current designer view. The same choice drives the catalogue panel heights,
            // so the two stay aligned.
            writer.WriteLine("                                        CreatePriberix3DPlayer(" + "\"" + "PriberixPlayer" + "\"" + "," + (PlayerSize.IsChecked ? WidthBox.Value.ToString() : Model.Active.Control.Width.ToString()) + "," + (PlayerSize.IsChecked ? HeightBox.Value.ToString() : Model.Active.Control.Height.ToString()) + "," + "\"" + "3,10" + "\"" + ", " + "\"" + "PriberixPlayer_Tell" + "\"" + ");");
            writer.WriteLine("                                    </script> ");
            writer.WriteLine("            </td>");
            writer.WriteLine("       </tr>");
            writer.WriteLine("\t\t\t       </table>");
            writer.WriteLine("            </td>");
            // The player row ends here. Tool rows follow as further rows of the same nested table.
            writer.WriteLine("       </tr>");
            #region Control for tools
            // The Camera Tools header and the opening of its table are written once, by whichever
            // enabled button comes first. The counter never goes above 1 and only marks that the
            // header is open so it can be closed afterwards.
            int tools_buttons = 0;
            // Camera buttons are written in a fixed order: orbit, orbit center, look-at and roll,
            // pan, natural move, walk. Whichever enabled button comes first writes the header.
            if (OptionsForm.orbitChk_bool && IncludeTools.Checked)
            {
              if (tools_buttons == 0)
              {
                // The header opens a row, a cell, a one-row title table and then a second table
                // whose row will take the buttons. Those last tags are left open until the closing
                // block after the walk button.
                writer.WriteLine("                        <tr>");
                writer.WriteLine("                           <td class=\"tit_bac\">");
                writer.WriteLine("                              <table  border=\"0\">");
                writer.WriteLine("                                        <tr>");
                writer.WriteLine("                                           <td valign=\"top\" class=\"tit_bac\">");
                writer.WriteLine("                                           Camera Tools</td>");
                writer.WriteLine("                                        </tr>");
                writer.WriteLine("                               </table>");
                writer.WriteLine("                              <table  border=\"0\">");
                writer.WriteLine("                                        <tr>");
                tools_buttons++;
              }
              // Camera tool buttons are 70 px square. The panel height formulas above add 70 px
              // for one tool row and 140 px for two, the same as this button height.
              writer.WriteLine("                                            <td style=\" text-align:left \" valign=\"top\" width=\"70\">");
              writer.WriteLine("                                                <img id=\"Camera_img1\" src=\"./Elements/images/Camera_CameraOrbit_Select.png\" onmouseover=\"javascript:MouseInImages('Camera_img1','./Elements/images/Camera_CameraOrbit_Select.png')\"  onmouseout=\"javascript:MouseOutImages('Camera_img1','./Elements/images/Camera_CameraOrbit.png')\" onclick=\"javascript:CameraOrbit();changeImagesCamera('Camera_img1','./Elements/images/Camera_CameraOrbit_Select.png');\" alt=\"Camera Orbit\" title=\"Camera Orbit\" style=\"cursor:hand;\" width=\"70\" height=\"70\" />");
              writer.WriteLine("\t\t\t\t\t\t\t\t\t\t\t  </td>");
            }
            // Orbit center has its own id, Camera_img2, and its own hidden field and case in
            // changeImagesCamera.
            if (OptionsForm.orbitCenterChk_bool && IncludeTools.Checked)
            {
              if (tools_buttons == 0)
              {
                writer.WriteLine("                        <tr>");
                writer.WriteLine("                           <td class=\"tit_bac\">");
                writer.WriteLine("                              <table  border=\"0\">");
                writer.WriteLine("                                        <tr>");
                writer.WriteLine("                                           <td valign=\"top\" class=\"tit_bac\">");
                writer.WriteLine("                                           Camera Tools</td>");
                writer.WriteLine("                                        </tr>");
                writer.WriteLine("                               </table>");
                writer.WriteLine("                              <table  border=\"0\">");
                writer.WriteLine("                                        <tr>");
                tools_buttons++;
              }
              writer.WriteLine("                                            <td style=\" text-align:left \" valign=\"top\" width=\"70\">");
              writer.WriteLine("                                                <img id=\"Camera_img2\" src=\"./Elements/images/Camera_CameraOrbitCenter.png\" onmouseover=\"javascript:MouseInImages('Camera_img2','./Elements/images/Camera_CameraOrbitCenter_Select.png')\"  onmouseout=\"javascript:MouseOutImages('Camera_img2','./Elements/images/Camera_CameraOrbitCenter.png')\" onclick=\"javascript:CameraOrbitCenter();changeImagesCamera('Camera_img2','./Elements/images/Camera_CameraOrbitCenter_Select.png');\" alt=\"Camera Orbit Center\" title=\"Camera Orbit Center\" style=\"cursor:hand;\" width=\"70\" height=\"70\"  />");
              writer.WriteLine("                                            </td>");
            }
            if (OptionsForm.rotateChk_bool && IncludeTools.Checked)
            {
              if (tools_buttons == 0)
              {
                writer.WriteLine("                        <tr>");
                writer.WriteLine("                           <td class=\"tit_bac\">");
                writer.WriteLine("                              <table  border=\"0\">");
                writer.WriteLine("                                        <tr>");
                writer.WriteLine("                                           <td valign=\"top\" class=\"tit_bac\">");
                writer.WriteLine("                                           Camera Tools</td>");
                writer.WriteLine("                                        </tr>");
                writer.WriteLine("                               </table>");
                writer.WriteLine("                              <table  border=\"0\">");
                writer.WriteLine("                                        <tr>");
                tools_buttons++;
              }
              // The Rotate option writes two buttons, look-at and roll. Both depend on the same
              // flag.
              writer.WriteLine("                                            <td style=\" text-align:left \" valign=\"top\" width=\"70\">");
              writer.WriteLine("                                                <img id=\"Camera_img3\" src=\"./Elements/images/Camera_CameraLookAt.png\" onmouseover=\"javascript:MouseInImages('Camera_img3','./Elements/images/Camera_CameraLookAt_Select.png')\"  onmouseout=\"javascript:MouseOutImages('Camera_img3','./Elements/images/Camera_CameraLookAt.png')\" onclick=\"javascript:CameraLookAt();changeImagesCamera('Camera_img3','./Elements/images/Camera_CameraLookAt_Select.png');\" alt=\"Camera Rotate\" title=\"Camera Rotate\" style=\"cursor:hand;\" width=\"70\" height=\"70\"  />");
              writer.WriteLine("                                            </td>");
              writer.WriteLine("                                            <td style=\" text-align:left \" valign=\"top\" width=\"70\">");
              writer.WriteLine("                                                <img id=\"Camera_img4\" src=\"./Elements/images/Camera_CameraRoll.png\" onmouseover=\"javascript:MouseInImages('Camera_img4','./Elements/images/Camera_CameraRoll_Select.png')\"  onmouseout=\"javascript:MouseOutImages('Camera_img4','./Elements/images/Camera_CameraRoll.png')\" onclick=\"javascript:CameraRoll();changeImagesCamera('Camera_img4','./Elements/images/Camera_CameraRoll_Select.png');\" alt=\"Camera Rotate\" title=\"Camera Rotate\" style=\"cursor:hand;\" width=\"70\" height=\"70\"  />");
              writer.WriteLine("                                            </td>");
            }
            // Pan calls CameraPan and uses Camera_img5.
            if (OptionsForm.panChk_bool && IncludeTools.Checked)
            {
              if (tools_buttons == 0)
              {
                writer.WriteLine("                        <tr>");
                writer.WriteLine("                           <td class=\"tit_bac\">");
                writer.WriteLine("                              <table  border=\"0\">");
                writer.WriteLine("                                        <tr>");
                writer.WriteLine("                                           <td valign=\"top\" class=\"tit_bac\">");
                writer.WriteLine("                                           Camera Tools</td>");
                writer.WriteLine("                                        </tr>");
                writer.WriteLine("                               </table>");
                writer.WriteLine("                              <table  border=\"0\">");
                writer.WriteLine("                                        <tr>");
                tools_buttons++;
              }
              writer.WriteLine("                                            <td style=\" text-align:left \" valign=\"top\" width=\"70\">");
              writer.WriteLine("                                                <img id=\"Camera_img5\" src=\"./Elements/images/Camera_CameraFrontalMove.png\" onmouseover=\"javascript:MouseInImages('Camera_img5','./Elements/images/Camera_CameraFrontalMove_Select.png')\"  onmouseout=\"javascript:MouseOutImages('Camera_img5','./Elements/images/Camera_CameraFrontalMove.png')\" onclick=\"javascript:CameraPan();changeImagesCamera('Camera_img5','./Elements/images/Camera_CameraFrontalMove_Select.png');\" alt=\"Camera Pan\" title=\"Camera Pan\" style=\"cursor:hand;\" width=\"70\" height=\"70\"  />");
              writer.WriteLine("                                            </td>");
            }
            // Natural move calls CameraNaturalMove and uses Camera_img6.
            if (OptionsForm.naturalMoveChk_bool && IncludeTools.Checked)
            {
              if (tools_buttons == 0)
              {
                writer.WriteLine("                        <tr>");
                writer.WriteLine("                           <td class=\"tit_bac\">");
                writer.WriteLine("                              <table  border=\"0\">");
                writer.WriteLine("                                        <tr>");
                writer.WriteLine("                                           <td valign=\"top\" class=\"tit_bac\">");
                writer.WriteLine("                                           Camera Tools</td>");
                writer.WriteLine("                                        </tr>");
                writer.WriteLine("                               </table>");
                writer.WriteLine("                              <table  border=\"0\">");
                writer.WriteLine("                                        <tr>");
                tools_buttons++;
              }
              writer.WriteLine("                                            <td style=\" text-align:left \" valign=\"top\" width=\"70\">");
              writer.WriteLine("                                                <img id=\"Camera_img6\" src=\"./Elements/images/Camera_CameraPlaneMove.png\" onmouseover=\"javascript:MouseInImages('Camera_img6','./Elements/images/Camera_CameraPlaneMove_Select.png')\"  onmouseout=\"javascript:MouseOutImages('Camera_img6','./Elements/images/Camera_CameraPlaneMove.png')\" onclick=\"javascript:CameraNaturalMove();changeImagesCamera('Camera_img6','./Elements/images/Camera_CameraPlaneMove_Select.png');\" alt=\"Camera NaturalMove\" title=\"Camera NaturalMove\" style=\"cursor:hand;\" width=\"70\" height=\"70\"  />");
              writer.WriteLine("                                            </td>");
            }
            // Walk is the last camera button and uses Camera_img7.
            if (OptionsForm.walkChk_bool && IncludeTools.Checked)
            {
              if (tools_buttons == 0)
              {
                writer.WriteLine("                        <tr>");
                writer.WriteLine("                           <td class=\"tit_bac\">");
                writer.WriteLine("                              <table  border=\"0\">");
                writer.WriteLine("                                        <tr>");
                writer.WriteLine("                                           <td valign=\"top\" class=\"tit_bac\">");
                writer.WriteLine("                                           Camera Tools</td>");
                writer.WriteLine("                                        </tr>");
                writer.WriteLine("                               </table>");
                writer.WriteLine("                              <table  border=\"0\">");
                writer.WriteLine("                                        <tr>");
                tools_buttons++;
              }
              writer.WriteLine("                                            <td style=\" text-align:left \" valign=\"top\" width=\"70\">");
              writer.WriteLine("                                                <img id=\"Camera_img7\" src=\"./Elements/images/Camera_CameraWalk.png\" onmouseover=\"javascript:MouseInImages('Camera_img7','./Elements/images/Camera_CameraWalk_Select.png')\"  onmouseout=\"javascript:MouseOutImages('Camera_img7','./Elements/images/Camera_CameraWalk.png')\" onclick=\"javascript:CameraWalk();changeImagesCamera('Camera_img7','./Elements/images/Camera_CameraWalk_Select.png');\" alt=\"Camera Walk\" title=\"Camera Walk\" style=\"cursor:hand;\" width=\"70\" height=\"70\"  />");
              writer.WriteLine("                                            </td>");
            }
            // Closes the table opened by the first camera tool. When no camera tool was written,
            // nothing was opened and nothing is closed.
            if (tools_buttons != 0)
            {
              // Closes the button row, the buttons table, the header cell and its row, in the
              // reverse order of opening.
              writer.WriteLine("                                                </tr>");
              writer.WriteLine("                                              </table>");
              writer.WriteLine("                                            </td>");
              writer.WriteLine("                                          </tr>");
            }
            // Same pattern as the camera tools. A grey one-pixel separator row and the Instance
            // Tools header come before the first instance button only.
            int instance_buttons = 0;
            // Instance buttons reuse the Camera_img prefix, numbered 8 to 11. One function,
            // changeImagesCamera, therefore highlights camera and instance tools together, and
            // choosing an instance tool clears any active camera tool image.
            if (OptionsForm.instanceRotateChk_bool && IncludeTools.Checked)
            {
              if (instance_buttons == 0)
              {
                // The separator row holds one cell with a 1 px grey background, written only once,
                // together with the Instance Tools header.
                writer.WriteLine("                                       <tr>");
                writer.WriteLine("                               <td style=\"height: 1px; background-color: #C0C0C0\">");
                writer.WriteLine("                                            </td>");
                writer.WriteLine("                                          </tr>");
                writer.WriteLine("                                       <tr>");
                writer.WriteLine("                              <td class=\"tit_bac\">");
                writer.WriteLine("                               <table border=\"0\">");
                writer.WriteLine("                                       <tr>");
                writer.WriteLine("                        <td valign=\"top\" class=\"tit_bac\">");
                writer.WriteLine("                           Instance Tools</td>");
                writer.WriteLine("                           </tr>");
                writer.WriteLine("                          </table>");
                writer.WriteLine("                         <table border=\"0\">");
                writer.WriteLine("                        <tr>");
                instance_buttons++;
              }
              writer.WriteLine("                                            <td style=\" text-align:left \" valign=\"top\" width=\"70\">");
              writer.WriteLine("                                                <img id=\"Camera_img8\" src=\"./Elements/images/Instance_Rotate.png\" onmouseover=\"javascript:MouseInImages('Camera_img8','./Elements/images/Instance_Rotate_Select.png')\"  onmouseout=\"javascript:MouseOutImages('Camera_img8','./Elements/images/Instance_Rotate.png')\" onclick=\"javascript:InstanceRotate();changeImagesCamera('Camera_img8','./Elements/images/Instance_Rotate_Select.png');\" alt=\"Instance Rotate\" title=\"Instance Rotate\" style=\"cursor:hand;\" width=\"70\" height=\"70\"  />");
              writer.WriteLine("                                            </td>");
            }
            if (OptionsForm.moveHorizontalPlaneChk_bool && IncludeTools.Checked)
            {
              if (instance_buttons == 0)
              {
                writer.WriteLine("                                       <tr>");
                writer.WriteLine("                               <td style=\"height: 1px; background-color: #C0C0C0\">");
                writer.WriteLine("                                            </td>");
                writer.WriteLine("                                          </tr>");
                writer.WriteLine("                                       <tr>");
                writer.WriteLine("                              <td class=\"tit_bac\">");
                writer.WriteLine("                               <table border=\"0\">");
                writer.WriteLine("                                       <tr>");
                writer.WriteLine("                        <td valign=\"top\" class=\"tit_bac\">");
                writer.WriteLine("                           Instance Tools</td>");
                writer.WriteLine("                           </tr>");
                writer.WriteLine("                          </table>");
                writer.WriteLine("                         <table border=\"0\">");
                writer.WriteLine("                        <tr>");
                instance_buttons++;
              }
              writer.WriteLine("                                            <td style=\" text-align:left \" valign=\"top\" width=\"70\">");
              writer.WriteLine("                                                <img id=\"Camera_img9\" src=\"./Elements/images/Instance_MoveHorizontalPlane.png\" onmouseover=\"javascript:MouseInImages('Camera_img9','./Elements/images/Instance_MoveHorizontalPlane_Select.png')\"  onmouseout=\"javascript:MouseOutImages('Camera_img9','./Elements/images/Instance_MoveHorizontalPlane.png')\" onclick=\"javascript:InstanceHorizontalPlaneMove();changeImagesCamera('Camera_img9','./Elements/images/Instance_MoveHorizontalPlane_Select.png');\" alt=\"InstanceHorizontalPlaneMove\" title=\"InstanceHorizontalPlaneMove\" style=\"cursor:hand;\" width=\"70\" height=\"70\"  />");
              writer.WriteLine("                                            </td>");
            }
            if (OptionsForm.moveVerticalChk_bool && IncludeTools.Checked)
            {
              if (instance_buttons == 0)
              {
                writer.WriteLine("                                       <tr>");
                writer.WriteLine("                               <td style=\"height: 1px; background-color: #C0C0C0\">");
                writer.WriteLine("                                            </td>");
                writer.WriteLine("                                          </tr>");
                writer.WriteLine("                                       <tr>");
                writer.WriteLine("                              <td class=\"tit_bac\">");
                writer.WriteLine("                               <table border=\"0\">");
                writer.WriteLine("                                       <tr>");
                writer.WriteLine("                        <td valign=\"top\" class=\"tit_bac\">");
                writer.WriteLine("                           Instance Tools</td>");
                writer.WriteLine("                           </tr>");
                writer.WriteLine("                          </table>");
                writer.WriteLine("                         <table border=\"0\">");
                writer.WriteLine("                        <tr>");
                instance_buttons++;
              }
              writer.WriteLine("                                            <td style=\" text-align:left \" valign=\"top\" width=\"70\">");
              // Move Vertical uses Camera_img11 even though it is written before Size, which uses
              // Camera_img10.
              writer.WriteLine("                                                <img id=\"Camera_img11\" src=\"./Elements/images/Instance_MoveVertical.png\" onmouseover=\"javascript:MouseInImages('Camera_img11','./Elements/images/Instance_MoveVertical_Select.png')\"  onmouseout=\"javascript:MouseOutImages('Camera_img11','./Elements/images/Instance_MoveVertical.png')\" onclick=\"javascript:InstanceMoveVertical();changeImagesCamera('Camera_img11','./Elements/images/Instance_MoveVertical_Select.png');\" alt=\"InstanceMoveVertical\" title=\"InstanceMoveVertical\" style=\"cursor:hand;\" width=\"70\" height=\"70\"  />");
              writer.WriteLine("                                            </td>");
            }
            if (OptionsForm.sizeChk_bool && IncludeTools.Checked)
            {
              if (instance_buttons == 0)
              {
                writer.WriteLine("                                       <tr>");
                writer.WriteLine("                               <td style=\"height: 1px; background-color: #C0C0C0\">");
                writer.WriteLine("                                            </td>");
                writer.WriteLine("                                          </tr>");
                writer.WriteLine("                                       <tr>");
                writer.WriteLine("                              <td class=\"tit_bac\">");
                writer.WriteLine("                               <table border=\"0\">");
                writer.WriteLine("                                       <tr>");
                writer.WriteLine("                        <td valign=\"top\" class=\"tit_bac\">");
                writer.WriteLine("                           Instance Tools</td>");
                writer.WriteLine("                           </tr>");
                writer.WriteLine("                          </table>");
                writer.WriteLine("                         <table border=\"0\">");
                writer.WriteLine("                        <tr>");
                instance_buttons++;
              }
              writer.WriteLine("                                            <td style=\" text-align:left \" valign=\"top\" width=\"70\">");
              writer.WriteLine("                                                <img id=\"Camera_img10\" src=\"./Elements/images/Instance_Sizing.png\" onmouseover=\"javascript:MouseInImages('Camera_img10','./Elements/images/Instance_Sizing_Select.png')\"  onmouseout=\"javascript:MouseOutImages('Camera_img10','./Elements/images/Instance_Sizing.png')\" onclick=\"javascript:InstanceSizing();changeImagesCamera('Camera_img10','./Elements/images/Instance_Sizing_Select.png');\" alt=\"InstanceSizing\" title=\"InstanceSizing\" style=\"cursor:hand;\" width=\"70\" height=\"70\"  />");
              writer.WriteLine("                                            </td>");
            }
            // Closes the instance table and its row only when an instance button opened them.
            if (instance_buttons != 0)
            {
              writer.WriteLine("                                                </tr>");
              writer.WriteLine("                                              </table>");
              writer.WriteLine("                                            </td>");
              writer.WriteLine("                                          </tr>");
            }
            #endregion
            // The closing tags below end the toolbar cell, its nested tables and the outer table.
            writer.WriteLine();
            writer.WriteLine("                                         </tr>");
            writer.WriteLine("                                    </table> ");
            writer.WriteLine("                                </td>");
            writer.WriteLine("                        </table>");
            writer.WriteLine("                    </td>");
            writer.WriteLine("                </tr>");
            writer.WriteLine("            </table>");
            writer.WriteLine();
            #region Write hidden fields for managing onmouseover/ onmouseout + click image
            writer.WriteLine("<!-- Hidden fields for managing onmouseover/ onmouseout + click image -->");
            // Each hidden HI_ field mirrors the button with the same id minus the prefix. A value
            // of 1 marks the button as active, so the hover handlers leave its highlighted image
            // alone. The starting values come from the chosen default shading and tool.
            writer.WriteLine("<input type=\"hidden\" name=\"HI_Cube_img1\" id=\"HI_Cube_img1\" value=\"" + (DefaultShadingBox.Text == "Wireframe" ? "1" : "0") + "\" />");
            // Each comparison is an exact, case-sensitive match against the combo box text. Text
            // that matches none of the four leaves every shading field at 0, so no shading button
            // starts active.
            writer.WriteLine("<input type=\"hidden\" name=\"HI_Cube_img2\" id=\"HI_Cube_img2\" value=\"" + (DefaultShadingBox.Text == "Solid" ? "1" : "0") + "\" />");
            writer.WriteLine("<input type=\"hidden\" name=\"HI_Cube_img3\" id=\"HI_Cube_img3\" value=\"" + (DefaultShadingBox.Text == "Textured" ? "1" : "0") + "\" />");
            writer.WriteLine("<input type=\"hidden\" name=\"HI_Cube_img4\" id=\"HI_Cube_img4\" value=\"" + (DefaultShadingBox.Text == "Realistic" ? "1" : "0") + "\" />");
            writer.WriteLine("");
            // Tool defaults follow the same rule. Choosing Null, or any text without a match,
            // leaves every tool field at 0.
            writer.WriteLine("<input type=\"hidden\" name=\"HI_Camera_img1\" id=\"HI_Camera_img1\" value=\"" + (DefaultToolBox.Text == "Orbit" ? "1" : "0") + "\" />");
            writer.WriteLine("<input type=\"hidden\" name=\"HI_Camera_img2\" id=\"HI_Camera_img2\" value=\"" + (DefaultToolBox.Text == "Orbit Center" ? "1" : "0") + "\" />");
            writer.WriteLine("<input type=\"hidden\" name=\"HI_Camera_img3\" id=\"HI_Camera_img3\" value=\"" + (DefaultToolBox.Text == "Rotate" ? "1" : "0") + "\" />");
            // The roll button has no default option of its own and always starts inactive. It
            // shares the Rotate setting with the look-at button.
            writer.WriteLine("<input type=\"hidden\" name=\"HI_Camera_img4\" id=\"HI_Camera_img4\" value=\"" + ("0") + "\" />");
            writer.WriteLine("<input type=\"hidden\" name=\"HI_Camera_img5\" id=\"HI_Camera_img5\" value=\"" + (DefaultToolBox.Text == "Pan" ? "1" : "0") + "\" />");
            writer.WriteLine("<input type=\"hidden\" name=\"HI_Camera_img6\" id=\"HI_Camera_img6\" value=\"" + (DefaultToolBox.Text == "Natural Move" ? "1" : "0") + "\" />");
            writer.WriteLine("<input type=\"hidden\" name=\"HI_Camera_img7\" id=\"HI_Camera_img7\" value=\"" + (DefaultToolBox.Text == "Walk" ? "1" : "0") + "\" />");
            // Instance tool fields use the same Camera_img numbering as their buttons.
            writer.WriteLine("<input type=\"hidden\" name=\"HI_Camera_img8\" id=\"HI_Camera_img8\" value=\"" + (DefaultToolBox.Text == "Instance Rotate" ? "1" : "0") + "\" />");
            writer.WriteLine("<input type=\"hidden\" name=\"HI_Camera_img9\" id=\"HI_Camera_img9\" value=\"" + (DefaultToolBox.Text == "Move Horizontal" ? "1" : "0") + "\" />");
            // The numbering does not follow the order the buttons are written in. Size is
            // Camera_img10 and Move Vertical is Camera_img11. These ids must stay in step with the
            // button markup and with the switch cases in changeImagesCamera.
            writer.WriteLine("<input type=\"hidden\" name=\"HI_Camera_img10\" id=\"HI_Camera_img10\" value=\"" + (DefaultToolBox.Text == "Size" ? "1" : "0") + "\" />");
            writer.WriteLine("<input type=\"hidden\" name=\"HI_Camera_img11\" id=\"HI_Camera_img11\" value=\"" + (DefaultToolBox.Text == "Move Vertical" ? "1" : "0") + "\" />");
            writer.WriteLine("");
            // The default-view button is never marked active.
            writer.WriteLine("<input type=\"hidden\" name=\"HI_DefaultView_img1\" id=\"HI_DefaultView_img1\" value=\"" + ("0") + "\" />");
            writer.WriteLine("\t</body>");
            writer.WriteLine("</html>");
            // Closing the writer flushes the page to disk before the script file is opened.
            writer.Close();
            #endregion

            // This writes the script the page loads, using the same name as in the script tag.
            StreamWriter js = new StreamWriter(path + "\\Elements\\" + TitleBox.Text + OptionsForm.attributeBox_text + ".js");
            #region Write .js file
            // loadok is set only by the window load handler, so it stays false until the window
            // load event has fired, and player messages arriving earlier do nothing.
            js.WriteLine("        var loadok = false;");
            // opening is set on the first Refresh, so later Refresh messages do not open the model
            // again.
            js.WriteLine("        var opening = false;");
            js.WriteLine();
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        /* This function is invoked when the page is loaded.");
            js.WriteLine("        *Allows the loading of plugins*/");
            js.WriteLine("        window.onload = function() {");
            js.WriteLine("        loadok = true;");
            js.WriteLine("        }");
            js.WriteLine();
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        /* This function is invoked every time the player sends a message to the");
            js.WriteLine("        * browser, we use it to intercept the Ready event which is sent when");
            js.WriteLine("        * the player is ready to accept commands and the ModelOpened event which is");
            js.WriteLine("        * sent when the model has been loaded. */");
            // The player reports events through this callback. The model is opened on the first
            // Refresh only, guarded by the opening flag. The camera and tools are set up once
            // ModelOpened arrives. Messages before the window load event are ignored.
            js.WriteLine("        function PriberixPlayer_Tell(msg) {");
            // The player element is found by the id PriberixPlayer, the first argument passed to
            // CreatePriberix3DPlayer in the page.
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            if (loadok) {");
            // Once the model is open, the camera, shading and tool defaults are applied through
            // DefaultView_init, and then a tools preference command is sent.
            js.WriteLine("                if (msg == " + '"' + "ModelOpened" + '"' + ") {");

            js.WriteLine("                    // initialize the camera.");
            js.WriteLine("                    DefaultView_init();");
            js.WriteLine("                 player.Do(" + '"' + "ToolsPreferences NaturalMoveFBRange 1.2,1e7" + '"' + ");");
            // Refresh can arrive many times; only the first after loading starts opening the
            // model.
            js.WriteLine("            } else if (msg == " + '"' + "Refresh" + '"' + ") {");
            js.WriteLine("                if (!opening) {");
            js.WriteLine("                    // Wait for all the controls to be opened, make sure that this will run only once.");
            js.WriteLine("                    opening = true;");
            // The file name opened is built from the same title and attribute text, with a .kmo
            // extension, as the file written by the model save block.
            js.WriteLine("                    player.Do(" + '"' + "Model OpenAsync '" + "\" + /Elements/ + \"" + TitleBox.Text + OptionsForm.attributeBox_text + ".kmo'" + '"' + ");");
            js.WriteLine("                 }");
            js.WriteLine("            }");
            js.WriteLine("          }");
            js.WriteLine("        }");
            js.WriteLine();
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        // Set default");
            // Called both when the model opens and from the default-view button, so it must
            // restore the full starting state each time: camera, selected object, shading and
            // tool.
            js.WriteLine("        function DefaultView_init() {");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            // Set the camera to its initial position.");
            // With the menu option unchecked, the camera comes from the model being exported. When
            // checked, it comes from the live view in the designer.
            if (!((RadMenuItem)dropdownMenu.Items["Refreshing_Camera_from_view"]).IsChecked)
            {
              // Camera values are read at export time and written into the script as literal
              // command text, so the page does not follow later changes in the designer.
              js.WriteLine("           player.Do(" + "\"Camera Position " + SaveToWebModel.CallVect3("Camera", "Position") + "\"" + ");");
              js.WriteLine("           player.Do(" + "\"Camera Orientation " + SaveToWebModel.CallVect3("Camera", "Orientation") + "\"" + ");");
              // The field of view uses the round-trip format with invariant culture. A decimal
              // comma from the user's locale would otherwise break the player command.
              js.WriteLine("\t\t   player.Do(" + "\"Camera FieldOfView " + SaveToWebModel.CallReal("Camera", "FieldOfView").ToString("R", CultureInfo.InvariantCulture) + "\"" + ");");
            }
            else
            {
              // This branch reads from Model.Active, the model shown in the designer, instead of
              // SaveToWebModel.
              js.WriteLine("           player.Do(" + "\"Camera Position " + Model.Active.CallVect3("Camera", "Position") + "\"" + ");");
              js.WriteLine("           player.Do(" + "\"Camera Orientation " + Model.Active.CallVect3("Camera", "Orientation") + "\"" + ");");
              js.WriteLine("\t\t   player.Do(" + "\"Camera FieldOfView " + Model.Active.CallReal("Camera", "FieldOfView").ToString("R", CultureInfo.InvariantCulture) + "\"" + ");");
            }
            // Selecting the current object is emitted only when the option is unchecked. The name
            // is placed inside single quotes in the command.
            if (!((RadMenuItem)dropdownMenu.Items["Refreshing_only_current_Object"]).IsChecked)
            {
              // The current object name is read from Model.Active at export time and written into
              // the script.
              js.WriteLine("            player.Do(" + "\"Object SetCurrent " + "'" + Model.Active.Objects.Current.Name + "'" + "\"" + ");");
            }
            js.WriteLine("            // Enable default rendering.");
            // Both reset calls run before the default mode is applied. This clears every button
            // first, and then only the chosen default is highlighted.
            js.WriteLine("            changeImagesCube(" + "\"Camera" + "\"" + ", '');            ");
            // At most one of these four blocks runs, because the text is compared with four
            // different strings. Any other text writes no shading command.
            if (DefaultShadingBox.Text == "Realistic")
            {
              js.WriteLine("\t\t\trender_Realistic();");
              // The mode is always applied. The button highlight is written only when that button
              // exists on the page, since its image would otherwise be missing.
              if (OptionsForm.checkRealistic_bool && IncludeShadings.Checked)
                js.WriteLine("             changeImagesCube('Cube_img4','./Elements/images/ShadingMode_Realistic_Select.png');");
            }
            if (DefaultShadingBox.Text == "Wireframe")
            {
              js.WriteLine("\t\t\trender_Wireframe();");
              if (OptionsForm.checkWireframe_bool && IncludeShadings.Checked)
                js.WriteLine("             changeImagesCube('Cube_img1','./Elements/images/Renderer_ShadingWireframe_Select.png');");
            }
            if (DefaultShadingBox.Text == "Solid")
            {
              js.WriteLine("\t\t\trender_Flat();");
              if (OptionsForm.checkSolid_bool && IncludeShadings.Checked)
                js.WriteLine("             changeImagesCube('Cube_img2','./Elements/images/ShadingMode_Flat_Select.png');");
            }
            if (DefaultShadingBox.Text == "Textured")
            {
              js.WriteLine("\t\t\trender_Textured();");
              if (OptionsForm.checkTextured_bool && IncludeShadings.Checked)
                js.WriteLine("             changeImagesCube('Cube_img3','./Elements/images/ShadingMode_Textured_Select.png');");
            }

            js.WriteLine("\t\t\t// Set Default tool");
            // Passing "Camera" finds no hidden field, so this only resets every tool and instance
            // button on the page to its normal image and clears their flags.
            js.WriteLine("            changeImagesCamera(" + "\"Camera" + "\"" + ", '');            ");

            // The Null choice clears the current tool in the player. It declares player again,
            // which JavaScript allows for var within the same function.
            if (DefaultToolBox.Text == "Null")
            {
              js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
              js.WriteLine("            player.Do(" + "\"Tool SetCurrent null\"" + ");");
            }
            // Each remaining branch calls the tool function and, only when that button was written
            // to the page, highlights it.
            if (DefaultToolBox.Text == "Orbit")
            {
              js.WriteLine("            CameraOrbit();");
              if (OptionsForm.orbitChk_bool && IncludeTools.Checked)
                js.WriteLine("            changeImagesCamera('Camera_img1','./Elements/images/Camera_CameraOrbit_Select.png');");
            }
            if (DefaultToolBox.Text == "Orbit Center")
            {
              js.WriteLine("            CameraOrbitCenter();");
              if (OptionsForm.orbitCenterChk_bool && IncludeTools.Checked)
                js.WriteLine("            changeImagesCamera('Camera_img2','./Elements/images/Camera_CameraOrbitCenter_Select.png');");
            }
            if (DefaultToolBox.Text == "Rotate")
            {
              // Rotate maps to the look-at tool. The roll button is addressed too, because both
              // buttons come from the same option.
              js.WriteLine("            CameraLookAt();");
              if (OptionsForm.rotateChk_bool && IncludeTools.Checked)
              {
                js.WriteLine("            changeImagesCamera('Camera_img3','./Elements/images/Camera_CameraLookAt_Select.png');");
                js.WriteLine("            changeImagesCamera('Camera_img4','./Elements/images/Camera_CameraRoll.png');");
              }
            }
            if (DefaultToolBox.Text == "Pan")
            {
              js.WriteLine("            CameraPan();");
              if (OptionsForm.panChk_bool && IncludeTools.Checked)
                js.WriteLine("            changeImagesCamera('Camera_img5','./Elements/images/Camera_CameraFrontalMove_Select.png');");
            }
            if (DefaultToolBox.Text == "Natural Move")
            {
              js.WriteLine("            CameraNaturalMove();");
              if (OptionsForm.naturalMoveChk_bool && IncludeTools.Checked)
                js.WriteLine("            changeImagesCamera('Camera_img6','./Elements/images/Camera_CameraPlaneMove_Select.png');");
            }
            if (DefaultToolBox.Text == "Walk")
            {
              js.WriteLine("            CameraWalk();");
              if (OptionsForm.walkChk_bool && IncludeTools.Checked)
                js.WriteLine("            changeImagesCamera('Camera_img7','./Elements/images/Camera_CameraWalk_Select.png');");
            }
            if (DefaultToolBox.Text == "Instance Rotate")
            {
              js.WriteLine("            InstanceRotate();");
              if (OptionsForm.instanceRotateChk_bool && IncludeTools.Checked)
                js.WriteLine("            changeImagesCamera('Camera_img8','./Elements/images/Instance_Rotate_Select.png');");
            }
            if (DefaultToolBox.Text == "Move Horizontal")
            {
              js.WriteLine("            InstanceHorizontalPlaneMove();");
              if (OptionsForm.moveHorizontalPlaneChk_bool && IncludeTools.Checked)
                js.WriteLine("            changeImagesCamera('Camera_img9','./Elements/images/Instance_MoveHorizontalPlane_Select.png');");
            }
            if (DefaultToolBox.Text == "Size")
            {
              js.WriteLine("            InstanceSizing();");
              if (OptionsForm.sizeChk_bool && IncludeTools.Checked)
                js.WriteLine("            changeImagesCamera('Camera_img10','./Elements/images/Instance_Sizing_Select.png');");
            }
            if (DefaultToolBox.Text == "Move Vertical")
            {
              js.WriteLine("            InstanceMoveVertical();");
              if (OptionsForm.moveVerticalChk_bool && IncludeTools.Checked)
                js.WriteLine("            changeImagesCamera('Camera_img11','./Elements/images/Instance_MoveVertical_Select.png');");
            }
            js.WriteLine("        }");
            js.WriteLine();
            // Called from ondragstart on object thumbnails with the model path relative to the
            // page and the display name. It hands both to the player, turns off selection
            // highlighting, and cancels the browser's own drag with preventDefault or, where that
            // is missing, returnValue.
            js.WriteLine("        function dragStartHandler(ev, ref, itemName) {");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            // The generated line joins ref and itemName between single quotes. A drag from Chairs
            // of Lamp sends Object DragDropPath './Elements/Objects/Chairs/Lamp.kmo','Lamp'.
            js.WriteLine("            player.Do(" + "\"Object DragDropPath '" + "\"+ ref + \"" + "','" + "\"+ itemName + \"" + '\'' + '"' + ");");
            js.WriteLine("            player.Do(" + "\"View SelectionStyle None\"" + ");");
            js.WriteLine("            if (!ev)");
            js.WriteLine("             ev = window.event;");
            js.WriteLine("            if (ev.preventDefault)");
            js.WriteLine("             ev.preventDefault();");
            js.WriteLine("            ev.returnValue = false;");
            js.WriteLine("        }");
            js.WriteLine();
            // Same as dragStartHandler but sends a Material command; the material thumbnails call
            // this one.
            js.WriteLine("        function dragStartMaterialHandler(ev, ref, itemName) {");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Material DragDropPath '" + "\"+ ref + \"" + "','" + "\"+ itemName + \"" + '\'' + '"' + ");");
            js.WriteLine("            player.Do(" + "\"View SelectionStyle None\"" + ");");
            js.WriteLine("            if (!ev)");
            js.WriteLine("             ev = window.event;");
            js.WriteLine("            if (ev.preventDefault)");
            js.WriteLine("             ev.preventDefault();");
            js.WriteLine("            ev.returnValue = false;");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        // Tools");
            // Each tool function looks up the player and sends one Tool SetCurrent command naming
            // a tool. The buttons and DefaultView_init call these functions by name, so renaming
            // one means changing the markup too.
            js.WriteLine("        function CameraPan() {");
            js.WriteLine("            // Set Tool CameraPan");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'CameraPan'" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function CameraPlaneMove() {");
            js.WriteLine("            // Set Tool CameraPlaneMove");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'CameraPlaneMove'" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function CameraOrbit() {");
            js.WriteLine("            // Set Tool CameraOrbit");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'CameraOrbit'" + "\"" + ");");
            // Orbit sets OrbitMode Pick after selecting its tool, while CameraOrbitCenter sets
            // ObjectCenter. Whichever of the two ran last decides the mode.
            js.WriteLine("            player.Do(" + "\"ToolsPreferences OrbitMode Pick" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function CameraOrbitCenter() {");
            js.WriteLine("            // Set Tool CameraOrbitCenter");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'CameraOrbitCenter'" + "\"" + ");");
            js.WriteLine("            player.Do(" + "\"ToolsPreferences OrbitMode ObjectCenter" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function CameraLookAt() {");
            js.WriteLine("            // Set Tool CameraLookAt");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'CameraLookAt'" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function CameraRoll() {");
            js.WriteLine("            // Set Tool CameraRoll");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'CameraRoll'" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function CameraSmartPerspective() {");
            js.WriteLine("            // Set Tool CameraSmartPerspective");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'CameraSmartPerspective'" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function CameraZoom() {");
            js.WriteLine("            // Set Tool CameraZoom");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'CameraZoom'" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function CameraClippingPlane() {");
            js.WriteLine("            // Set Tool CameraClippingPlane");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'CameraClippingPlane'" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function CameraWalk() {");
            js.WriteLine("            // Set Tool CameraWalk");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'CameraWalk'" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function CameraNaturalMove() {");
            js.WriteLine("            // Set Tool CameraWalk");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            // CameraNaturalMove selects the CameraNaturalMove tool and is what the natural-move
            // button calls.
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'CameraNaturalMove'" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function FitViewToScene() {");
            js.WriteLine("            // Set Tool FitViewToScene");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Camera FitViewToScene" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function InstanceHorizontalPlaneMove() {");
            js.WriteLine("            // Set Tool InstanceHorizontalPlaneMove");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'InstanceHorizontalPlaneMove'" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function InstanceHorizontalRotate() {");
            js.WriteLine("            // Set Tool InstanceHorizontalRotate");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'InstanceHorizontalRotate'" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function InstanceMoveVertical() {");
            js.WriteLine("            // Set Tool InstanceMoveVertical");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            // The function name and the tool name sent differ: InstanceMoveVertical selects
            // InstanceVerticalMove.
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'InstanceVerticalMove'" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function InstanceVerticalRotate() {");
            js.WriteLine("            // Set Tool InstanceVerticalRotate");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'InstanceVerticalRotate'" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function InstanceSizing() {");
            js.WriteLine("            // Set Tool InstanceSizing");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'InstanceSizing'" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function InstanceRotate() {");
            js.WriteLine("            // Set Tool InstanceRotate");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Tool SetCurrent 'InstanceRotate'" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine();
            js.WriteLine("       // Render");
            // Each render function sends one Renderer Shading command. The shading buttons and
            // DefaultView_init call them.
            js.WriteLine("        function render_Wireframe() {");
            js.WriteLine("            // Renderer Shading Wireframe");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Renderer Shading Wireframe" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function render_Flat() {");
            js.WriteLine("            // Renderer Shading Flat");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Renderer Shading Flat" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function render_Textured() {");
            js.WriteLine("            // Renderer Shading Textured");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Renderer Shading Textured" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        function render_Realistic() {");
            js.WriteLine("            // Renderer Shading Realistic");
            js.WriteLine("            var player = document.getElementById(" + "\"PriberixPlayer\"" + ");");
            js.WriteLine("            player.Do(" + "\"Renderer Shading Realistic" + "\"" + ");");
            js.WriteLine("        }");
            js.WriteLine();
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        // Roll over");
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        // Roll over images");
            // The hidden value is a string, and == 0 compares loosely, so "0" counts as inactive
            // and "1" does not. Only inactive buttons change image on hover.
            js.WriteLine("        function MouseInImages(id, image) {");
            js.WriteLine("            var hidden_id = 'HI_' + id;");
            js.WriteLine("            if (window.document.getElementById(hidden_id).value == 0) {");
            js.WriteLine("                window.document.images.namedItem(id).src = image;");
            js.WriteLine("            }");
            js.WriteLine("        }");
            js.WriteLine();
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        // Roll out images");
            // Same body as MouseInImages; the two handlers differ only in the image each one
            // passes in.
            js.WriteLine("        function MouseOutImages(id, image) {");
            js.WriteLine("            var hidden_id = 'HI_' + id;");
            js.WriteLine("            if (window.document.getElementById(hidden_id).value == 0) {");
            js.WriteLine("                window.document.images.namedItem(id).src = image;");
            js.WriteLine("            }");
            js.WriteLine("        }");
            // Hides every div on the page and then shows the one whose id equals the selected
            // option. Catalogue panels are the only divs written into the page.
            js.WriteLine("        function SH_faq(a) {");
            // a is the selected option value, the group folder name that is also the panel's div
            // id.
            js.WriteLine("        var e = document.getElementById(a);");
            js.WriteLine("        if (!e) {");
            js.WriteLine("          true;");
            js.WriteLine("               }");
            // Hides every div element. The catalogue panels are the only div elements the page
            // writes, so this hides all groups.
            js.WriteLine("        var divs = document.getElementsByTagName('div')");
            js.WriteLine("        for (var i = 0; i < divs.length; i++) {");
            js.WriteLine("        var div = divs[i];");
            js.WriteLine("        div.style.display = " + '"' + "none" + '"' + ";");
            js.WriteLine("        }");
            // The loop has just set every div to none, so for a catalogue div this test is true
            // and the selected panel becomes visible.
            js.WriteLine("        if (e.style.display == " + '"' + "none" + '"' + ") {");
            js.WriteLine("             e.style.display = " + '"' + "block" + '"' + ";");
            js.WriteLine("             } else {");
            js.WriteLine("             e.style.display = " + '"' + "none" + '"' + ";");
            js.WriteLine("             }");
            js.WriteLine("             true;");
            js.WriteLine("          }");
            js.WriteLine();
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        // Rendering - active image");
            // Marks one shading button active and resets all the others. The hidden field and the
            // image share one id, with and without the HI_ prefix.
            js.WriteLine("        function changeImagesCube(id, images) {");
            js.WriteLine("            var hidden_id = 'HI_' + id;");
            js.WriteLine("            //set that image was been clicked");
            // The default-view call passes "Camera", which has no hidden field. That skips the
            // highlight and only resets every other button to its normal image.
            js.WriteLine("            if (window.document.getElementById(hidden_id))");
            js.WriteLine("\t\t\t{");
            // A value of 1 stops MouseInImages and MouseOutImages from swapping this image until
            // another button takes over.
            js.WriteLine("            window.document.getElementById(hidden_id).value = 1;");
            js.WriteLine("            window.document.images.namedItem(id).src = images;");
            js.WriteLine("\t\t\t}");
            // Covers Cube_img1 through Cube_img4. Cases are emitted only for the shading buttons
            // written into the page, because namedItem on a missing image would return nothing.
            js.WriteLine("            for (i = 1; i < 5; i++) {");
            // Builds Cube_img1 to Cube_img4 in turn and skips the one just made active.
            js.WriteLine("                var cycle_id = 'Cube_img' + i;");
            js.WriteLine("                if (cycle_id != id) {");
            js.WriteLine("                    var hidden_id_cycle = 'HI_' + cycle_id;");
            // A cycle id with no case, because that button was not written, passes through the
            // switch without any change.
            js.WriteLine("                    switch (cycle_id) {");
            // The case conditions match the conditions that wrote each button, so cases exist
            // exactly for the buttons on the page.
            if (OptionsForm.checkWireframe_bool && IncludeShadings.Checked)
            {
              js.WriteLine("                        case 'Cube_img1':");
              js.WriteLine("                            window.document.images.namedItem(cycle_id).src = './Elements/images/ShadingMode_Wireframe.png';");
              js.WriteLine("                            window.document.getElementById(hidden_id_cycle).value = 0;");
              js.WriteLine("                            break;");
            }
            if (OptionsForm.checkSolid_bool && IncludeShadings.Checked)
            {
              js.WriteLine("                        case 'Cube_img2':");
              js.WriteLine("                            window.document.images.namedItem(cycle_id).src = './Elements/images/ShadingMode_Flat.png';");
              js.WriteLine("                            window.document.getElementById(hidden_id_cycle).value = 0;");
              js.WriteLine("                            break;");
            }
            if (OptionsForm.checkTextured_bool && IncludeShadings.Checked)
            {
              js.WriteLine("                        case 'Cube_img3':");
              js.WriteLine("                            window.document.images.namedItem(cycle_id).src = './Elements/images/ShadingMode_Textured.png';");
              js.WriteLine("                            window.document.getElementById(hidden_id_cycle).value = 0;");
              js.WriteLine("                            break;");
            }
            if (OptionsForm.checkRealistic_bool && IncludeShadings.Checked)
            {
              js.WriteLine("                        case 'Cube_img4':");
              js.WriteLine("                            window.document.images.namedItem(cycle_id).src = './Elements/images/ShadingMode_Realistic.png';");
              js.WriteLine("                            window.document.getElementById(hidden_id_cycle).value = 0;");
              js.WriteLine("                            break;");
            }
            js.WriteLine("                    }");
            js.WriteLine("                }");
            js.WriteLine("            }");
            js.WriteLine("        }");
            js.WriteLine();
            js.WriteLine("        /* ------------------------------------------------------------ */");
            js.WriteLine("        // Camera - active image");
            // Same scheme as changeImagesCube for Camera_img1 to Camera_img11. Camera and instance
            // tools share it, so only one tool button is active at a time.
            js.WriteLine("        function changeImagesCamera(id, images) {");
            js.WriteLine("            var hidden_id = 'HI_' + id;");
            js.WriteLine("            //set that image was been clicked");
            js.WriteLine("            if (window.document.getElementById(hidden_id))");
            js.WriteLine("\t\t\t{");
            js.WriteLine("            window.document.getElementById(hidden_id).value = 1;");
            js.WriteLine("            window.document.images.namedItem(id).src = images;");
            js.WriteLine("\t\t\t}");
            // The upper bound 12 covers Camera_img1 through Camera_img11. Adding a tool button
            // means raising it. A case is only emitted for buttons actually on the page, so the
            // loop never touches an image that is absent.
            js.WriteLine("            for (i = 1; i < 12; i++) {");
            js.WriteLine("                var cycle_id = 'Camera_img' + i;");
            js.WriteLine("                if (cycle_id != id) {");
            js.WriteLine("                    var hidden_id_cycle = 'HI_' + cycle_id;");
            js.WriteLine("                    switch (cycle_id) {");
            if (OptionsForm.orbitChk_bool && IncludeTools.Checked)
            {
              js.WriteLine("                        case 'Camera_img1':");
              js.WriteLine("                            window.document.images.namedItem(cycle_id).src = './Elements/images/Camera_CameraOrbit.png';");
              js.WriteLine("                            window.document.getElementById(hidden_id_cycle).value = 0;");
              js.WriteLine("                            break;");
            }
            if (OptionsForm.orbitCenterChk_bool && IncludeTools.Checked)
            {
              js.WriteLine("                        case 'Camera_img2':");
              js.WriteLine("                            window.document.images.namedItem(cycle_id).src = './Elements/images/Camera_CameraOrbitCenter.png';");
              js.WriteLine("                            window.document.getElementById(hidden_id_cycle).value = 0;");
              js.WriteLine("                            break;");
            }
            if (OptionsForm.rotateChk_bool && IncludeTools.Checked)
            {
              js.WriteLine("                        case 'Camera_img3':");
              js.WriteLine("                            window.document.images.namedItem(cycle_id).src = './Elements/images/Camera_CameraLookAt.png';");
              js.WriteLine("                            window.document.getElementById(hidden_id_cycle).value = 0;");
              js.WriteLine("                            break;");
              // One flag writes cases for both look-at and roll, matching the two buttons that
              // flag writes.
              js.WriteLine("                        case 'Camera_img4':");
              js.WriteLine("                            window.document.images.namedItem(cycle_id).src = './Elements/images/Camera_CameraRoll.png';");
              js.WriteLine("                            window.document.getElementById(hidden_id_cycle).value = 0;");
              js.WriteLine("                            break;");
            }
            if (OptionsForm.panChk_bool && IncludeTools.Checked)
            {
              js.WriteLine("                        case 'Camera_img5':");
              js.WriteLine("                            window.document.images.namedItem(cycle_id).src = './Elements/images/Camera_CameraFrontalMove.png';");
              js.WriteLine("                            window.document.getElementById(hidden_id_cycle).value = 0;");
              js.WriteLine("                            break;");
            }
            if (OptionsForm.naturalMoveChk_bool && IncludeTools.Checked)
            {
              js.WriteLine("                        case 'Camera_img6':");
              js.WriteLine("                            window.document.images.namedItem(cycle_id).src = './Elements/images/Camera_CameraPlaneMove.png';");
              js.WriteLine("                            window.document.getElementById(hidden_id_cycle).value = 0;");
              js.WriteLine("                            break;");
            }
            if (OptionsForm.walkChk_bool && IncludeTools.Checked)
            {
              js.WriteLine("                        case 'Camera_img7':");
              js.WriteLine("                            window.document.images.namedItem(cycle_id).src = './Elements/images/Camera_CameraWalk.png';");
              js.WriteLine("                            window.document.getElementById(hidden_id_cycle).value = 0;");
              js.WriteLine("                            break;");
            }
            if (OptionsForm.instanceRotateChk_bool && IncludeTools.Checked)
            {
              js.WriteLine("                        case 'Camera_img8':");
              js.WriteLine("                            window.document.images.namedItem(cycle_id).src = './Elements/images/Instance_Rotate.png';");
              js.WriteLine("                            window.document.getElementById(hidden_id_cycle).value = 0;");
              js.WriteLine("                            break;");
            }
            if (OptionsForm.moveHorizontalPlaneChk_bool && IncludeTools.Checked)
            {
              js.WriteLine("                        case 'Camera_img9':");
              js.WriteLine("                            window.document.images.namedItem(cycle_id).src = './Elements/images/Instance_MoveHorizontalPlane.png';");
              js.WriteLine("                            window.document.getElementById(hidden_id_cycle).value = 0;");
              js.WriteLine("                            break;");
            }
            if (OptionsForm.sizeChk_bool && IncludeTools.Checked)
            {
              js.WriteLine("                        case 'Camera_img10':");
              js.WriteLine("                            window.document.images.namedItem(cycle_id).src = './Elements/images/Instance_Sizing.png';");
              js.WriteLine("                            window.document.getElementById(hidden_id_cycle).value = 0;");
              js.WriteLine("                            break;");
            }
            if (OptionsForm.moveVerticalChk_bool && IncludeTools.Checked)
            {
              js.WriteLine("                        case 'Camera_img11':");
              js.WriteLine("                            window.document.images.namedItem(cycle_id).src = './Elements/images/Instance_MoveVertical.png';");
              js.WriteLine("                            window.document.getElementById(hidden_id_cycle).value = 0;");
              js.WriteLine("                            break;");
            }
            js.WriteLine("                    }");
            js.WriteLine("                }");
            js.WriteLine("            }");
            js.WriteLine("        }");
            // Closing flushes the script to disk before the asset copies start.
            js.Close();
            #endregion

            #region Save files to directory "Elements" using .htm file name
            // Set web page images to sub-directory.
            if (Directory.Exists(path + "\\Elements\\images"))
            {
              // The player page expects its button images, script and style sheet beside it under
              // Elements. These three copy loops take them from the WEB folder next to the running
              // executable and overwrite any earlier copy of the same name.
              String[] imagefiles = Directory.GetFiles(Application.StartupPath + "\\WEB\\images");
              // Copies the stock button images into Elements\images, which every button src in the
              // page points to.
              foreach (string s in imagefiles)
              {
                String fileName = Path.GetFileName(s);
                String destFile = Path.Combine(path + "\\Elements\\images", fileName);
                File.Copy(s, destFile, true);
                Application.DoEvents();
              }
            }
            // Elements always exists here, because it was created at the start of the export.
            if (Directory.Exists(path + "\\Elements"))
            {
              // Stock scripts go straight into Elements, beside the generated script. This copy
              // runs after the script is written, so a stock file with the same name would replace
              // it.
              String[] filese = Directory.GetFiles(Application.StartupPath + "\\WEB\\js");
              foreach (string s in filese)
              {
                String fileName = Path.GetFileName(s);
                String destFile = Path.Combine(path + "\\Elements", fileName);
                File.Copy(s, destFile, true);
                Application.DoEvents();
              }
            }
            if (Directory.Exists(path + "\\Elements"))
            {
              // The page's link to ./Elements/style.css resolves only if a file of that name is
              // among the style sheets copied here.
              String[] filessss = Directory.GetFiles(Application.StartupPath + "\\WEB\\styles");
              foreach (string s in filessss)
              {
                String fileName = Path.GetFileName(s);
                String destFile = Path.Combine(path + "\\Elements", fileName);
                File.Copy(s, destFile, true);
                Application.DoEvents();
              }
            }
            #endregion
            }
            #endregion

            #region SaveModelObject part
            // Runs whether or not the web page was written. Elements was created at the start, so
            // the folder test passes unless the folder was removed meanwhile.
            if (SaveModelObjectCheck.Checked && Directory.Exists(path + "\\Elements"))
            {
              // Each option removes unused entries of one kind from SaveToWebModel before it is
              // saved.
              if (OptionsForm.materials_bool)
              {
                // These removals change the model itself and are not undone after saving.
                SaveToWebModel.Materials.DeleteAllUnused();
              }
              if (OptionsForm.colors_bool)
              {
                SaveToWebModel.Colors.DeleteAllUnused();
              }
              if (OptionsForm.pictures_bool)
              {
                SaveToWebModel.Pictures.DeleteAllUnused();
              }
              if (OptionsForm.lightSources_bool)
              {
                SaveToWebModel.LightSources.DeleteAllUnused();
              }
              // The model's background colour is read before the export background is applied, so
              // it can be restored after each Save.
              Color temp_color = SaveToWebModel.Colors[SaveToWebModel.CallIndex("Background", "Color")];
              // Metadata is set only for non-empty text. An empty box leaves whatever value the
              // model already holds.
              if (OptionsForm.copyrightEditBox_text != "")
              {
                SaveToWebModel.SetMetadata(MetadataType.Rights, OptionsForm.copyrightEditBox_text);
              }
              if (OptionsForm.creatorEditBox_text != "")
              {
                SaveToWebModel.SetMetadata(MetadataType.Creator, OptionsForm.creatorEditBox_text);
              }
              if (OptionsForm.publisherEditBox_text != "")
              {
                SaveToWebModel.SetMetadata(MetadataType.Publisher, OptionsForm.publisherEditBox_text);
              }

              // Picture quality is overridden only for this save and restored at the end of the
              // block. The model in the designer is left with its earlier setting.
              double picturesQuality = SaveToWebModel.PicturesQuality;
              SaveToWebModel.PicturesQuality = OptionsForm.savePictureQualityBox_double;
              // Title metadata is always written, from the same title that names the files.
              SaveToWebModel.SetMetadata(MetadataType.Title, TitleBox.Text);
              // For title Demo and attribute text _v1, the model goes to
              // path\Elements\Demo_v1.kmo, the name the script opens.
              SaveToWebModel.Path = path + "\\Elements\\" + TitleBox.Text + OptionsForm.attributeBox_text + ".kmo";

              // An empty password is set explicitly when protection is off. A password from an
              // earlier export therefore does not carry into this file.
              if (OptionsForm.checkPwd_bool && OptionsForm.pwd_text != "")
              {
                // The owner password from the options is applied only when protection is checked
                // and the password is not empty.
                SaveToWebModel.SetOwnerPassword(OptionsForm.pwd_text);
              }
              else
              {
                SaveToWebModel.SetOwnerPassword("");
              }
              // The three branches cover colour only, neither, and picture (with or without
              // colour). Exactly one of them runs, and each saves once and then restores the
              // background.
              if (ModelColor != null && ModelPicture == null)
              {
                //Save file 
                SaveToWebModel.Call("Background", "Color", SaveToWebModel.Colors.New(ModelColor.RGB));
                // Saves with the chosen colour as background, then restores the colour read
                // before.
                SaveToWebModel.Save();
                if (temp_color != null)
                  SaveToWebModel.Call("Background", "Color", temp_color);
                else
                  SaveToWebModel.Background.Color = null;
              }
              // With no colour and no picture, the background colour is cleared for the save.
              if (ModelColor == null && ModelPicture == null)
              {
                //Save file 
                SaveToWebModel.Background.Color = null;
                SaveToWebModel.Save();
                if (temp_color != null)
                  SaveToWebModel.Call("Background", "Color", temp_color);
                else
                  SaveToWebModel.Background.Color = null;
              }
              // With a picture, the chosen colour is also applied when there is one. After saving,
              // the picture is removed again.
              if (ModelPicture != null)
              {
                //Save file 
                SaveToWebModel.Background.Picture = ModelPicture;
                if (ModelColor != null)
                {
                  SaveToWebModel.Call("Background", "Color", SaveToWebModel.Colors.New(ModelColor.RGB));
                }
                SaveToWebModel.Save();
                SaveToWebModel.Background.Picture = null;
                if (temp_color != null)
                  SaveToWebModel.Call("Background", "Color", temp_color);
              }

              // Restores the picture quality read before the override.
              SaveToWebModel.PicturesQuality = picturesQuality;
            }
            #endregion

            #region SavePreview Image
            // The preview is rendered from SaveToWebModel at WidthEditBox by HeightEditBox. That
            // size is separate from the player size taken from WidthBox and HeightBox.
            if (SavePreview.Checked)
            {
              if (!Directory.Exists(path + "\\Elements"))
              {
                Directory.CreateDirectory(path + "\\Elements");
              }
              // The snapshot size and quality are saved first and restored after rendering. The
              // preview size therefore does not change snapshots taken elsewhere.
              int origWidth = SaveToWebModel.Snapshot.Size.Width;
              int origHeight = SaveToWebModel.Snapshot.Size.Height;
              int origQuality = SaveToWebModel.Snapshot.Quality;
              // The snapshot size is set before rendering and restored after it.
              SaveToWebModel.Snapshot.Size = new Size(WidthEditBox.Value, HeightEditBox.Value);
              // Quality is set only for JPEG. Any format text outside the five listed writes no
              // preview, but the size still gets restored.
              if (OptionsForm.imageFormatBox_text == "JPEG(.jpg)")
                SaveToWebModel.Snapshot.Quality = OptionsForm.qualityEditBox_int;
              // At most one of these format texts can match. The file name uses the same title and
              // attribute base as the page, script and model.
              if (OptionsForm.imageFormatBox_text == "JPEG(.jpg)")
                SaveToWebModel.Snapshot.RenderToPath(path + "\\Elements\\" + TitleBox.Text + OptionsForm.attributeBox_text + ".jpg");
              if (OptionsForm.imageFormatBox_text == "GIF(.gif)")
                SaveToWebModel.Snapshot.RenderToPath(path + "\\Elements\\" + TitleBox.Text + OptionsForm.attributeBox_text + ".gif");
              if (OptionsForm.imageFormatBox_text == "PNG(.png)")
                SaveToWebModel.Snapshot.RenderToPath(path + "\\Elements\\" + TitleBox.Text + OptionsForm.attributeBox_text + ".png");
              if (OptionsForm.imageFormatBox_text == "TIF(.tif)")
                SaveToWebModel.Snapshot.RenderToPath(path + "\\Elements\\" + TitleBox.Text + OptionsForm.attributeBox_text + ".tif");
              if (OptionsForm.imageFormatBox_text == "BMP(.bmp)")
                SaveToWebModel.Snapshot.RenderToPath(path + "\\Elements\\" + TitleBox.Text + OptionsForm.attributeBox_text + ".bmp");
              // Size and quality are restored even when no format matched and nothing was
              // rendered.
              SaveToWebModel.Snapshot.Size = new Size(origWidth, origHeight);
              SaveToWebModel.Snapshot.Quality = origQuality;
            }
            #endregion
            // Shows the list of catalogue files recorded during copying. This happens only after
            // everything else is written.
            if (Catalogue_file_existing)
            {
              // Shown modally, so the method returns only after the user closes the warning.
              WarningForm warning = new WarningForm(Catalogue);
              warning.ShowDialog();
              Catalogue_file_existing = false;
            }

          }
        }
      }
      catch (Exception ex)
      {
        // The theme is set again before showing the error, as it is for the input check.
        RadMessageBox.SetThemeName("Dialog");
        RadMessageBox.Show(ex.Message, "Save to Web", MessageBoxButtons.OK, RadMessageIcon.Error);
      }

    }


  }
  #endregion
}
