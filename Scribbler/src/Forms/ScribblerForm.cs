/*
 * Handles the main ribbon form's actions on items and settings: deleting items, drag-and-drop
 * reordering in the item trees, zoom, word counts, the settings dialog, backup, single-document
 * export and live spelling. The fragments tree and the research tree each map to their own model
 * list and saved view state, and any other tree maps to the content ones; the helpers at the top
 * make that choice. Delete and drop follow the same order: save the tree's view state, change the
 * model through _bookService, refresh the tree, then reload the saved state so expansion survives
 * the rebuild. Settings are reloaded from _settingsService at the start of each action that uses
 * them. Nearly every handler catches exceptions and passes them to Logger, so a failed action is
 * logged rather than thrown.
 */
using AtomicBiz;
using AtomicBiz.View_Models;
using AtomicService.Interface;
using AtomicConst;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using DevExpress.XtraSpellChecker;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Scribbler.Code;
using Scribbler.Code.Notes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using Scribbler.Code.Interfaces;
using System.Xml.Linq;

namespace Scribbler.Forms
{
    public partial class ScribblerForm : RibbonForm, IProgressView
    {
        #region Private methods

        /// <summary>
        /// Any tree that is neither the fragments tree nor the research tree gets the content
        /// model, so a new tree would silently share the content list unless a branch is added
        /// here.
        /// </summary>
        private List<TreeItemViewModel> GetModelForTree(TreeList treeList)
        {
            if (treeList == treeListFragments)
            {
                return _viewModel.FragmentsTree;
            }
            else
            {
                if (treeList == treeListResearch)
                {
                    return _viewModel.ResearchTree;
                }
                else
                {
                    return _viewModel.ContentTree;
                }
            }
        }

        /// <summary>
        /// Same mapping as GetModelForTree but keyed by the item's own section, so it still works
        /// when the item is not in the tree it was found through; unknown sections fall to the
        /// content list.
        /// </summary>
        private List<TreeItemViewModel> GetModelForSection(ItemSection section)
        {
            switch (section)
            {
                case ItemSection.Fragment:
                    return _viewModel.FragmentsTree;

                case ItemSection.Research:
                    return _viewModel.ResearchTree;

                case ItemSection.Content:
                default:
                    return _viewModel.ContentTree;
            }
        }

        /// <summary>
        /// Returns the view-state holder paired with the tree, using the same fallback to the
        /// documents state as GetModelForTree.
        /// </summary>
        private TreeListViewState GetStateObjectForTree(TreeList treeList)
        {
            if (treeList == treeListFragments)
            {
                return _fragsTreeViewState;
            }
            else
            {
                if (treeList == treeListResearch)
                {
                    return _researchTreeViewState;
                }
                else
                {
                    return _docsTreeViewState;
                }
            }
        }

        /// <summary>
        /// Builds the confirmation text from the item's type name, e.g. "Are you sure you want to
        /// delete this " plus the type; the " and all its contents?" suffix is added only when the
        /// node has child nodes.
        /// </summary>
        private string GetDeleteMessageForItem(TreeListNode node, TreeItemViewModel item)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("Are you sure you want to delete this ");
            builder.Append(item.ItemTypeAsString());
            if (node.HasChildren)
            {
                builder.Append(" and all its contents?");
            }

            return builder.ToString();
        }

        /// <summary>
        /// Deletes the focused item of the active tree after a Yes answer, moves focus to a
        /// neighbour before the model changes, then closes any open pages or notes for the item and
        /// all its descendants.
        /// </summary>
        private void DeleteItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                TreeList Tree = GetActiveLeftTree();
                if (Tree.FocusedNode != null)
                {
                    TreeItemViewModel treeVm = (TreeItemViewModel)Tree.GetDataRecordByNode(Tree.FocusedNode);
                    // System items are never deleted, and a null data record is ignored.
                    if (treeVm != null && treeVm.ItemType != ItemType.System)
                    {
                        var modelList = GetModelForTree(Tree);
                        // YesNoCancel is shown, but only Yes goes on; No and Cancel both leave the
                        // tree untouched.
                        DialogResult result = XtraMessageBox.Show(GetDeleteMessageForItem(Tree.FocusedNode, treeVm), "Question", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (result == DialogResult.Yes)
                        {
                            // The parent and the node's index are read before anything changes,
                            // because the focus rules below are worked out from the node's
                            // position among its siblings.
                            TreeListNode parentNode = Tree.FocusedNode.ParentNode;
                            var selectionIndex = parentNode.Nodes.IndexOf(Tree.FocusedNode);

                            GetStateObjectForTree(Tree).SaveState();

                            var modelSection = GetModelForSection(treeVm.ItemSection);

                            // Descendants are gathered from the model before the delete, and the
                            // item itself is appended, so the close loop below still has every
                            // affected item once they leave the model.
                            List<TreeItemViewModel> itemsFlattened = _bookService.GetChildItems(treeVm, modelSection);
                            itemsFlattened.Add(treeVm);

                            // The saved state is reloaded inside BeginUpdate/EndUpdate so the tree
                            // repaints once after the focus move rather than at each step.
                            Tree.BeginUpdate();
                            GetStateObjectForTree(Tree).LoadState();

                            if (parentNode.Nodes.Count > selectionIndex)
                            {
                                // If the deleted node is the last of several siblings, focus its
                                // previous sibling. For example, with 3 children and
                                // selectionIndex 2, focus moves to index 1. If it is the only
                                // child, focus the parent. Otherwise focus the next sibling,
                                // which takes the same index once the node is deleted.
                                if (parentNode.Nodes.Count == selectionIndex + 1 && parentNode.Nodes.Count != 1)
                                {
                                    Tree.FocusedNode = parentNode.Nodes[selectionIndex - 1];

                                }
                                else if (parentNode.Nodes.Count == 1)
                                {
                                    Tree.FocusedNode = parentNode;
                                }
                                else
                                {
                                    Tree.FocusedNode = parentNode.Nodes[selectionIndex + 1];
                                }
                            }
                            Tree.EndUpdate();

                            // Lets pending window messages run so the focus change is handled
                            // before the item is removed from the model.
                            Application.DoEvents();

                            // On failure the user is told and nothing is closed; on success the
                            // tree is rebuilt from the changed model first, so the closes below
                            // run against the updated tree.
                            if (!_bookService.DeleteItem(treeVm, modelList))
                            {
                                XtraMessageBox.Show("Unable to delete item", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                Logger.Log("Unable to delete item", Logtype.Show);
                            }
                            else
                            {
                                Tree.RefreshDataSource();

                                foreach (TreeItemViewModel item in itemsFlattened)
                                {
                                    if (item.ItemType == ItemType.Scene)
                                    {
                                        DocumentPage dc = _wpPages.GetPage(_bookService.GetFileName(item));
                                        if (dc != null)
                                        {
                                            // The flag is raised only when a deleted scene's page
                                            // is the selected tab; it is cleared after
                                            // SetActivePage and again in finally, so an exception
                                            // cannot leave it set.
                                            if (dc.TabPage == xtraTabControlWordProcessor.SelectedTabPage)
                                            {
                                                _deletingItem = true;
                                            }
                                        }
                                        // Scenes close their word-processor page and notes close
                                        // their note panel; both are also marked closed in the
                                        // recently-opened list, while other item types only leave
                                        // the search results.
                                        _wpPages.ClosePage(item.ID);
                                        _bookService.UpdateRecentlyOpened(_viewModel.RecentTree, item, AtomicAction.Close);
                                    }
                                    else if (item.ItemType == ItemType.Note)
                                    {
                                        _notePanels.CloseNote(item.ID);
                                        _bookService.UpdateRecentlyOpened(_viewModel.RecentTree, item, AtomicAction.Close);
                                    }

                                    RemoveItemFromSearchResults(item);
                                }

                                // The start page list is redrawn only when that page is both
                                // visible and selected, since recently-opened entries may just
                                // have been removed.
                                if (xtraTabControlWordProcessor.SelectedTabPage == xtraTabStartPage && xtraTabStartPage.PageVisible)
                                {
                                    RedrawRecentStartPageList();
                                }

                                SetActivePage();
                                _deletingItem = false;

                                ActiveControl = Tree;
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
            finally
            {
                // Cleared here as well so an exception thrown between setting the flag and the
                // normal reset cannot leave it true.
                _deletingItem = false;
            }
        }

        /// <summary>
        /// Removes the item's entry from each of the three search-result lists that exist, matched
        /// by == on TreeItem, and refreshes only the result tree whose list actually changed.
        /// </summary>
        private void RemoveItemFromSearchResults(TreeItemViewModel item)
        {
            if (_documentSearchResults != null)
            {
                // FirstOrDefault gives null when the item is not in the list; Remove(null) then
                // returns false, so no refresh happens.
                var sri = _documentSearchResults.FirstOrDefault(s => s.TreeItem == item);
                if (item != null && _documentSearchResults.Remove(sri))
                {
                    treeListSearchDocument.RefreshDataSource();
                }
            }

            if (_fragmentsSearchResults != null)
            {
                var sri = _fragmentsSearchResults.FirstOrDefault(s => s.TreeItem == item);
                if (item != null && _fragmentsSearchResults.Remove(sri))
                {
                    treeListSearchFragments.RefreshDataSource();
                }
            }

            if (_researchSearchResults != null)
            {
                var sri = _researchSearchResults.FirstOrDefault(s => s.TreeItem == item);
                if (item != null && _researchSearchResults.Remove(sri))
                {
                    treeListSearchResearch.RefreshDataSource();
                }
            }
        }

        /// <summary>
        /// Renumbers TreePosition for every child of ParentNode to match its order in the tree,
        /// from 0 upwards. The parent then re-sorts the model list to follow. UpdatedNode is not
        /// used.
        /// </summary>
        private void ResetNodePositions(TreeListNode ParentNode, TreeListNode UpdatedNode)
        {
            TreeItemViewModel TargetItem = (TreeItemViewModel)ParentNode.TreeList.GetDataRecordByNode(ParentNode);
            foreach (TreeListNode Node in ParentNode.Nodes)
            {
                var item = (TreeItemViewModel)Node.TreeList.GetDataRecordByNode(Node);
                // With three children in tree order, they get positions 0, 1 and 2, whatever
                // values they held before the move.
                item.TreePosition = ParentNode.Nodes.IndexOf(Node);
            }

            var modelList = GetModelForTree(ParentNode.TreeList);
            // The parent's record re-sorts the whole model list for this tree, so the model order
            // follows the new positions.
            TargetItem.SortListOfMe(modelList);
        }

        private void BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
        {
            try
            {
                // Top-level nodes cannot be dragged, which keeps each tree's roots fixed.
                if (e.Node.Level == 0)
                {
                    e.CanDrag = false;
                }
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        /// <summary>
        /// Runs after the tree has moved the node: renumbers the destination's children, records
        /// the new parent through _bookService, then rebuilds the tree and restores its expansion
        /// state.
        /// </summary>
        private void TreelistAfterDrop(object sender, AfterDropNodeEventArgs e)
        {
            try
            {
                var sourceNode = e.Node;
                var targetNode = e.DestinationNode;
                if (sourceNode == null || targetNode == null)
                {
                    return;
                }

                // State is saved before the model changes so LoadState can put expansion back
                // after RefreshDataSource.
                GetStateObjectForTree(sourceNode.TreeList).SaveState();

                var sourceItem = (TreeItemViewModel)sourceNode.TreeList.GetDataRecordByNode(sourceNode);
                // An item whose ID equals its own ParentId is skipped, so neither renumbering nor
                // a parent change is done for it.
                if (sourceItem.ID != sourceItem.ParentId)
                {
                    // The destination node is treated as the new parent, so only its children are
                    // renumbered; the old parent's remaining children keep their old positions.
                    ResetNodePositions(e.DestinationNode, e.Node);
                    _bookService.ChangeParent(sourceItem.ID, sourceItem.ParentId, sourceItem.ItemSection);

                    sourceNode.TreeList.BeginUpdate();
                    sourceNode.TreeList.RefreshDataSource();
                    GetStateObjectForTree(sourceNode.TreeList).LoadState();
                    sourceNode.TreeList.EndUpdate();
                }
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        /// <summary>
        /// Decides whether a drop is allowed, based only on the item types of the dragged and
        /// target records.
        /// </summary>
        private void BeforeDropNode(object sender, BeforeDropNodeEventArgs e)
        {
            try
            {
                if (e.SourceNode != null && e.DestinationNode != null)
                {
                    TreeItemViewModel sourceItem = (TreeItemViewModel)e.SourceNode.TreeList.GetDataRecordByNode(e.SourceNode);
                    // Both records are read through the source node's tree, so the destination is
                    // expected to belong to the same tree.
                    TreeItemViewModel TargetItem = (TreeItemViewModel)e.SourceNode.TreeList.GetDataRecordByNode(e.DestinationNode);
                    // A chapter may land only on another chapter or a system item; for example,
                    // dropping a chapter on a scene is cancelled.
                    if (sourceItem.ItemType == ItemType.Chapter && TargetItem.ItemType != ItemType.Chapter && TargetItem.ItemType != ItemType.System)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        // Only notes may be dropped onto a note; a scene dropped on a note is
                        // cancelled, a note dropped on a note is allowed.
                        if (TargetItem.ItemType == ItemType.Note && sourceItem.ItemType != ItemType.Note)
                        {
                            e.Cancel = true;
                        }
                        else
                        {
                            e.Cancel = false;
                        }
                    }
                }
                else
                {
                    // A missing source or destination always cancels the drop.
                    e.Cancel = true;
                }
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        private void TreelistDragDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Refines the effect while dragging: the dragged node comes from the drag data and the
        /// node under the cursor comes from a hit test.
        /// </summary>
        private void TreelistDragOver(object sender, DragEventArgs e)
        {
            try
            {
                TreeList treeList = sender as TreeList;
                TreeListNode sourceNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
                e.Effect = GetDragDropEffect(treeList, sourceNode);
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        /// <summary>
        /// Move is allowed only over a node that differs from the dragged one; empty space, a
        /// missing drag node or hovering the node over itself gives None.
        /// </summary>
        private DragDropEffects GetDragDropEffect(TreeList tl, TreeListNode dragNode)
        {
            TreeListHitInfo info;
            Point p = tl.PointToClient(Control.MousePosition);
            info = tl.CalcHitInfo(p);
            TreeListNode dragOverNode = info.Node;
            if (dragNode != null && dragOverNode != null && dragNode != dragOverNode)
            {
                return DragDropEffects.Move;
            }
            else
            {
                return DragDropEffects.None;
            }
        }

        private void TreelistDragEnter(object sender, DragEventArgs e)
        {
            try
            {
                // Move is granted on entry for any data; TreelistDragOver narrows it as soon as
                // the cursor moves.
                e.Effect = DragDropEffects.Move;
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        private void recentlyOpenedSave(object sender, EventArgs e)
        {
            try
            {
                _bookService.UpdateRecentlyOpened(_viewModel.RecentTree);
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        private void saveDocsEvent(object sender, EventArgs e)
        {
            try
            {
                PerformSave();
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        /// <summary>
        /// Both the document pages and the note panels take the same shared zoom factor, so they
        /// stay in step after each change.
        /// </summary>
        private void UpdateAllZooms()
        {
            _wpPages.UpdateZoomFactor(WordProcessorHelper.ZoomFactor, false);
            _notePanels.UpdateZoomFactor(WordProcessorHelper.ZoomFactor, false);
        }

        private void ZoomInClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The helper changes the stored zoom factor first, and UpdateAllZooms then pushes
                // that value to every page and note.
                WordProcessorHelper.UpdateZoom(WordProcessorHelper.ZoomType.Increment);
                UpdateAllZooms();
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        private void ZoomOutClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                WordProcessorHelper.UpdateZoom(WordProcessorHelper.ZoomType.Decrement);
                UpdateAllZooms();
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        private void notesUserControl_Resize(object sender, EventArgs e)
        {
            try
            {
                if (_notePanels != null)
                {
                    _notePanels.ResizeNotesPanels();
                }
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        private void dockManager1_StartDocking(object sender, DockPanelCancelEventArgs e)
        {
            try
            {
                // Every docking attempt is cancelled, so panels handled by this manager never
                // start docking.
                e.Cancel = true;
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        private void NotesPanelClosing(object sender, DockPanelCancelEventArgs e)
        {
            try
            {
                // The closing panel is passed to the note manager so it can remove that note.
                _notePanels.RemoveNote(e.Panel);
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        private void treeListManuscript_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
        }

        private void pageWordCountClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Counts come from the active page's plain text; the character count is
                // Text.Length, which includes spaces and line breaks.
                RichEditControl wp = _wpPages.ActivePage.RichEdit;

                var infoModel = new InformationModel
                {
                    WordCount = StringsHelper.WordCount(wp.Text),
                    CharacterCount = wp.Text.Length
                };

                InformationDlg infoDlg = new InformationDlg(infoModel);
                infoDlg.ShowDialog();
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        private void manuscriptWordCountClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ShowTotalWordCounts(_viewModel.ContentTree);
            }
            catch (Exception err)
            {
                Logger.LogException(err);
                // The cursor is reset here because ShowTotalWordCounts sets the wait cursor before
                // a call that may throw, skipping its own reset.
                Cursor.Current = Cursors.Default;
            }
        }

        private void fragmentsWordCountClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ShowTotalWordCounts(_viewModel.FragmentsTree);
            }
            catch (Exception err)
            {
                Logger.LogException(err);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows the wait cursor only while the service adds up the counts for the given tree's
        /// items, then restores it before the dialog opens.
        /// </summary>
        private void ShowTotalWordCounts(List<TreeItemViewModel> items)
        {
            Cursor.Current = Cursors.WaitCursor;
            var model = _bookService.GetTotalWordCount(items);
            Cursor.Current = Cursors.Default;
            InformationDlg infoDlg = new InformationDlg(model);
            infoDlg.ShowDialog();
        }

        private void ToggleStartPage(AppSettings appSettings)
        {
            xtraTabStartPage.PageVisible = appSettings.ShowStartPage;
            ribbonPageGroupStartPage.Visible = appSettings.ShowStartPage;
        }

        /// <summary>
        /// Opens the settings dialog on the given page and, after OK, applies only the settings
        /// whose values differ from the snapshots taken before the dialog.
        /// </summary>
        private void OpenSettingsDialog(int page)
        {
            AppSettings appSettings = _settingsService.LoadAppSettings();

            ProjectSettings projectSettings = _settingsService.LoadProjectSettings();

            // These values are copied before the dialog opens because the same settings objects
            // are handed to it and saved afterwards; the copies are what the checks below compare
            // against.
            var currentDarkTheme = appSettings.DarkTheme;
            var currentDailyWC = appSettings.DailyWordCount;
            var currentSceneWC = appSettings.SceneWordCount;

            var currentExBackup = projectSettings.ExcludeFromBackups;
            var currStartPage = appSettings.ShowStartPage;

            SettingsDlg settingsDlg = new SettingsDlg(appSettings, projectSettings, page);
            if (settingsDlg.ShowDialog() == DialogResult.OK)
            {
                // App settings are saved on every OK; project settings are saved only when
                // ExcludeFromBackups differs from its snapshot.
                _settingsService.SaveAppSettings(appSettings);
                if (currentExBackup != projectSettings.ExcludeFromBackups)
                {
                    _settingsService.SaveProjectSettings(projectSettings);
                }
                // Smart quotes, em dashes and fonts are reapplied on every OK without comparing,
                // so they always reflect the saved settings.
                WordProcessorHelper.SmartQuotes = appSettings.SmartQuotes;
                WordProcessorHelper.EmDashes = appSettings.EmDashes;
                _wpPages.UpdateFont(appSettings.DefaultFont, appSettings.DefaultFontSize);
                _notePanels.UpdateFont(appSettings.DefaultFontNotes, appSettings.DefaultFontSizeNotes);

                if (currStartPage != appSettings.ShowStartPage)
                {
                    ToggleStartPage(appSettings);
                }

                if (currentDarkTheme != appSettings.DarkTheme)
                {
                    if (appSettings.DarkTheme)
                    {
                        // DarkSkin is applied for the dark theme and "Office 2013" otherwise;
                        // SetUpDarkSkin runs after either change.
                        DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DarkSkin);
                    }
                    else
                    {
                        DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle("Office 2013");
                    }
                    SetUpDarkSkin(false);
                }

                if (currentDailyWC != appSettings.DailyWordCount)
                {
                    // SetDailyWordCountButtonType reloads settings from the service, so it must
                    // run after the save above to see the new value.
                    SetDailyWordCountButtonType();
                }

                if (currentSceneWC != appSettings.SceneWordCount)
                {
                    // The timer, the status text and an immediate recount all follow the scene
                    // word-count setting, so the count shows at once when turned on.
                    sceneWordCountTimer.Enabled = appSettings.SceneWordCount;
                    wordCountText.Visibility = appSettings.SceneWordCount ? BarItemVisibility.Always : BarItemVisibility.Never;
                    if (appSettings.SceneWordCount)
                    {
                        SetCurrentSceneWordCount();
                    }
                }

                // A static flag on the dialog class asks for an update check once the settings
                // have been applied.
                if (SettingsDlg.CheckForUpdatesNow)
                {
                    DoCheckForUpdates(false);
                }
            }
        }

        /// <summary>
        /// Shows the stats button as a check drop-down when the daily word count is on, and as a
        /// plain button otherwise.
        /// </summary>
        private void SetDailyWordCountButtonType()
        {
            try
            {
                AppSettings appSettings = _settingsService.LoadAppSettings();

                barStatsBtn.ButtonStyle = appSettings.DailyWordCount ? BarButtonStyle.CheckDropDown : BarButtonStyle.Default;
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        private void settingsClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                OpenSettingsDialog(0);
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        private void backupLabelClick(object sender, EventArgs e)
        {
            PerformBackup();
        }

        private void backupClick(object sender, ItemClickEventArgs e)
        {
            PerformBackup();
        }

        /// <summary>
        /// Asks for a folder, starting at the last stored backup folder, backs the book up there
        /// and remembers the folder for next time.
        /// </summary>
        private void PerformBackup()
        {
            try
            {
                AppSettings appSettings = _settingsService.LoadAppSettings();

                //set the default dir, if one is stored
                folderBrowserDialog1.Description = "Choose a backup location";
                //this it the browse dir. By setting it here, it will default to that dir.
                folderBrowserDialog1.SelectedPath = appSettings.BackupFolder;
                if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        // The inner try reports backup failures to the user, while the outer catch
                        // only logs failures in loading settings or showing the dialog.
                        _bookService.BackupTo(folderBrowserDialog1.SelectedPath, false, false);

                        //set the backup folder, but only if it doesn't equal the browse book folder
                        if (folderBrowserDialog1.SelectedPath != appSettings.BrowseBookFolder)
                        {
                            appSettings.BackupFolder = folderBrowserDialog1.SelectedPath;
                            _settingsService.SaveAppSettings(appSettings);
                        }

                        XtraMessageBox.Show("Backup complete.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Logger.Log("Backup complete.", Logtype.Show);
                    }
                    catch (Exception err)
                    {
                        Logger.Log(string.Format("Unable to backup to folder: {0}", err.Message), Logtype.Show);
                        XtraMessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        /// <summary>
        /// Walks the child nodes depth-first in tree order and collects scene items; note items and
        /// everything under them are skipped. For children Chapter{Scene A, Note{Scene X}} then
        /// Scene B, the result is A, B.
        /// </summary>
        private List<TreeItemViewModel> GetScenesFromParentNode(TreeListNode parentNode)
        {
            List<TreeItemViewModel> scenes = new List<TreeItemViewModel>();
            foreach (object node in parentNode.Nodes)
            {
                TreeListNode currNode = node as TreeListNode;
                TreeItemViewModel item = (TreeItemViewModel)parentNode.TreeList.GetDataRecordByNode(currNode);

                if (item != null && item.ItemType != ItemType.Note)
                {
                    if (item.ItemType == ItemType.Scene)
                    {
                        scenes.Add(item);
                    }
                    // Non-note nodes, scenes included, are searched for scenes beneath them.
                    if (currNode.HasChildren)
                    {
                        scenes.AddRange(GetScenesFromParentNode(currNode));
                    }
                }
            }
            return scenes;
        }

        /// <summary>
        /// Exports every manuscript scene, in tree order, into one document at a chosen path, then
        /// remembers the folder and file type used.
        /// </summary>
        private void PerformSingleDocument()
        {
            try
            {
                AppSettings appSettings = _settingsService.LoadAppSettings();

                saveFileDialog1.InitialDirectory = appSettings.ExportFolder;
                saveFileDialog1.Filter = "Word document (*.docx)|*.docx|Rich text file(*.rtf)|*.rtf|Text file (*.txt)|*.txt|Open Office file (*.odt)|*.odt|Old Word document (*.doc)|*.doc";
                saveFileDialog1.FileName = _viewModel.BookName;
                saveFileDialog1.Title = "Choose a location to save your document to";
                // FilterIndex is 1-based, so the stored value selects an entry of the filter list
                // above, for example 1 for .docx.
                saveFileDialog1.FilterIndex = appSettings.ExportExtension;

                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;

                        //save first
                        PerformSave();

                        // The walk starts at the manuscript tree's first root node, so scenes
                        // under any other root are not exported.
                        var scenes = GetScenesFromParentNode(treeListManuscript.Nodes[0]);

                        _bookService.SingleDocumentExport(saveFileDialog1.FileName, scenes);

                        //set the export folder
                        string exportFolder = new FileInfo(saveFileDialog1.FileName).Directory.FullName;
                        // Settings are written only when the folder or the chosen file type
                        // differs from what was stored.
                        if (exportFolder != appSettings.ExportFolder || saveFileDialog1.FilterIndex != appSettings.ExportExtension)
                        {
                            appSettings.ExportFolder = exportFolder;
                            appSettings.ExportExtension = saveFileDialog1.FilterIndex;
                            _settingsService.SaveAppSettings(appSettings);
                        }
                        XtraMessageBox.Show("Export complete.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Logger.Log("Export complete.", Logtype.Show);
                    }
                    catch (Exception err)
                    {
                        Logger.Log(string.Format("Unable to export: {0}", err.Message), Logtype.Show);
                        XtraMessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        private void singleDocumentClick(object sender, ItemClickEventArgs e)
        {
            PerformSingleDocument();
        }

        private void singleDocumentLabelClick(object sender, EventArgs e)
        {
            PerformSingleDocument();
        }

        /// <summary>
        /// Flips both spell checkers between as-you-type and on-demand; nothing happens while
        /// _appLoading is set.
        /// </summary>
        private void liveSpellingClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!_appLoading)
                {
                    // Each checker is flipped from its own current mode, so the two keep whatever
                    // relation they had before the click.
                    spellChecker1.SpellCheckMode = spellChecker1.SpellCheckMode == SpellCheckMode.AsYouType ? SpellCheckMode.OnDemand : SpellCheckMode.AsYouType;
                    spellCheckerNotes.SpellCheckMode = spellCheckerNotes.SpellCheckMode == SpellCheckMode.AsYouType ? SpellCheckMode.OnDemand : SpellCheckMode.AsYouType;
                }
            }
            catch (Exception err)
            {
                Logger.LogException(err);
            }
        }

        #endregion
    }
}
