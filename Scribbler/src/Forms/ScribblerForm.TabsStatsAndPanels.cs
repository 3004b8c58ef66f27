/*
 * Handles the word-processor tab strip, the stats grid, update checks, charts and the show/hide
 * logic of the left and right side panels of the main form. The bulk-close handlers save first and
 * close nothing if saving fails. Tab reordering is a three-step mouse sequence: mouse-down records
 * the pressed page and point, mouse-move starts a drag once the pointer leaves the system drag
 * rectangle, and drag-over moves the page. Those handlers share the _tabDragPage, _tabDragPt and
 * _tabDragPreviousPage fields. The panel buttons route through PerformLeftVisible and
 * PerformRightVisible, which expand trees on first show and move _activeItem off a note when the
 * notes panel goes away.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AtomicBiz;
using AtomicBiz.View_Models;
using AtomicService.Interface;
using AtomicConst;
using AtomicConst.CustomExtensions;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Scribbler.ApiCalls;
using Scribbler.Code;
using Scribbler.Code.Managers;
using Scribbler.Code.Interfaces;
using Atomic.Api.Stats;

namespace Scribbler.Forms
{
    public partial class ScribblerForm : RibbonForm, IProgressView
    {
		// This method closes every page except the selected one
		private void closeAllButThisClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				// A failed save leaves every tab open and only shows the warning below, so unsaved
				// work is never discarded by a bulk close.
				bool good = PerformSave();
				if (good)
				{
					// The start page is always kept. ToList takes a fixed snapshot, so the loop
					// walks a list that does not change while pages are closed.
					List<XtraTabPage> tempPages = xtraTabControlWordProcessor.TabPages.Where(p => p != xtraTabControlWordProcessor.SelectedTabPage && p != xtraTabStartPage).ToList();
					for (int i = 0; i < tempPages.Count; i++)
					{
						// Tabs with no matching DocumentPage are skipped rather than closed.
						DocumentPage docPage = _wpPages.GetPage(tempPages[i]);

						if (docPage != null)
						{
							_wpPages.ClosePage(docPage);
						}
					}
					// Runs after the loop so the active page is chosen from the tabs that remain.
					SetActivePage();
				}
				else
				{
					XtraMessageBox.Show("There was a problem saving your work. Ensure that no other software is accessing your project, then try again.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		// This method ensures that closed pages are everything to the right of selected page
		private void closeAllToRightClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				bool good = PerformSave();
				if (good)
				{
					List<XtraTabPage> tempPages = xtraTabControlWordProcessor.TabPages.Where(p => p != xtraTabStartPage).ToList();
					// When the start page is selected it is not in tempPages, so the flag starts
					// true and every document tab is closed.
					bool selectedPagePassed = xtraTabControlWordProcessor.SelectedTabPage == xtraTabStartPage;

					// Tabs [Start, A, B, C, D] with B selected give tempPages [A, B, C, D]. A is
					// passed over, B sets the flag, and C and D are closed.
					for (int i = 0; i < tempPages.Count; i++)
					{
						if (selectedPagePassed)
						{
							DocumentPage docPage = _wpPages.GetPage(tempPages[i]);

							if (docPage != null)
							{
								_wpPages.ClosePage(docPage);
							}
						}
						else
						{
							if (tempPages[i] == xtraTabControlWordProcessor.SelectedTabPage)
							{
								selectedPagePassed = true;
							}
						}
					}
					SetActivePage();
				}
				else
				{
					XtraMessageBox.Show("There was a problem saving your work. Ensure that no other software is accessing your project, then try again.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		// This method ensures that closed pages are everything to the left of selected page
		private void closeAllToLeftClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				bool good = PerformSave();
				if (good)
				{
					List<XtraTabPage> tempPages = xtraTabControlWordProcessor.TabPages.Where(p => p != xtraTabStartPage).ToList();
					bool selectedPagePassed = false;

					// Walks from the right end so the flag is set on reaching the selected tab.
					// With [A, B, C, D] and B selected, D and C are passed over, B sets the flag
					// and A is closed. If the start page is selected the flag is never set and
					// nothing closes.
					for (int i = tempPages.Count - 1; i >= 0; i--)
					{
						if (selectedPagePassed)
						{
							DocumentPage page = _wpPages.GetPage(tempPages[i]);

							if (page != null)
							{
								_wpPages.ClosePage(page);
							}
						}
						else
						{
							if (tempPages[i] == xtraTabControlWordProcessor.SelectedTabPage)
							{
								selectedPagePassed = true;
							}
						}
					}
					SetActivePage();
				}
				else
				{
					XtraMessageBox.Show("There was a problem saving your work. Ensure that no other software is accessing your project, then try again.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		// This method enables the rearranging of open document tabs at top of scribbler window
		// thanks to: https://www.devexpress.com/Support/Center/Question/Details/Q540564/set-all-windows-documents-in-one-nodes-tabbed-group-to-be-able-to-be-rearranged
		private void TabControlDragOver(object sender, DragEventArgs e)
		{
			try
			{
				XtraTabControl tabControl = sender as XtraTabControl;
				if(tabControl == null)
				{
					return;
				}
				// Drag coordinates arrive in screen space, so they are converted to the control's
				// client space before hit-testing the tabs.
				XtraTabHitInfo hitInfo = tabControl.CalcHitInfo(tabControl.PointToClient(new Point(e.X, e.Y)));

				// Hovering the start page or empty strip space refuses the drop, so the dragged
				// tab never moves into or past the start page this way.
				if (hitInfo.Page != null && hitInfo.Page != xtraTabStartPage)
				{
					// Hovering the dragged tab itself needs no move.
					if (hitInfo.Page != _tabDragPage)
					{
						// The dragged tab is taken to the hovered tab's slot when heading left,
						// and to the slot after it when heading right.
						if (tabControl.TabPages.IndexOf(hitInfo.Page) < tabControl.TabPages.IndexOf(_tabDragPage))
						{
							// Moving left

							if (hitInfo.Page == _tabDragPreviousPage)
							{
								// After a swap between tabs of unequal width, the cursor can still
								// be over the tab just passed. A move back happens only when a
								// point 20 pixels further on hits a different tab, that is, near
								// that tab's far edge. This stops the two tabs swapping back and
								// forth on every drag-over event.
								XtraTabHitInfo tabToLeftHitInfo = tabControl.CalcHitInfo(tabControl.PointToClient(new Point(e.X - 20, e.Y)));
								if (tabToLeftHitInfo.Page != null && tabToLeftHitInfo.Page != hitInfo.Page)
								{
									tabControl.TabPages.Move(tabControl.TabPages.IndexOf(hitInfo.Page), _tabDragPage);
								}
							}
							else
							{
								tabControl.TabPages.Move(tabControl.TabPages.IndexOf(hitInfo.Page), _tabDragPage);
							}
						}
						else
						{
							// Moving right

							if (hitInfo.Page == _tabDragPreviousPage)
							{
								XtraTabHitInfo tabToRightHitInfo = tabControl.CalcHitInfo(tabControl.PointToClient(new Point(e.X + 20, e.Y)));
								if (tabToRightHitInfo.Page != null && tabToRightHitInfo.Page != hitInfo.Page)
								{
									// The +1 targets the slot just after the hovered tab.
									tabControl.TabPages.Move(tabControl.TabPages.IndexOf(hitInfo.Page) + 1, _tabDragPage);
								}
							}
							else
							{
								tabControl.TabPages.Move(tabControl.TabPages.IndexOf(hitInfo.Page) + 1, _tabDragPage);
							}
						}
						// Remembers the last tab a move was made against, for the back-and-forth
						// check above.
						_tabDragPreviousPage = hitInfo.Page;
					}

					e.Effect = DragDropEffects.Move;
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		// This method prepares for tab rearrange operation
		// thanks to: https://www.devexpress.com/Support/Center/Question/Details/Q540564/set-all-windows-documents-in-one-nodes-tabbed-group-to-be-able-to-be-rearranged
		private void TabControlMouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				// Clears state from any earlier drag so a new press starts fresh.
				ResetTabControlDrag();
				XtraTabControl tabControl = sender as XtraTabControl;

				// Restores the tab context menu, which RichEditMouseDown removes.
				ribbonControl1.SetPopupContextMenu(xtraTabControlWordProcessor, scenesTabsMenu);
				_tabDragPt = new Point(e.X, e.Y);

				XtraTabHitInfo hitInfo = tabControl.CalcHitInfo(_tabDragPt);

				// A press on the start page or on no tab leaves nothing to drag. Clearing the
				// point or the page makes TabControlMouseMove skip starting a drag.
				if (hitInfo.Page != xtraTabStartPage)
				{
					_tabDragPage = hitInfo.Page;
					if (hitInfo.Page == null)
					{
						_tabDragPt = Point.Empty;
					}
				}
				else
				{
					_tabDragPage = null;
				}
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		// This method actually performs tab rearrange operation
		// thanks to: https://www.devexpress.com/Support/Center/Question/Details/Q540564/set-all-windows-documents-in-one-nodes-tabbed-group-to-be-able-to-be-rearranged
		private void TabControlMouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				if (e.Button == MouseButtons.Left &&
				   _tabDragPage != null &&
				   _tabDragPt != Point.Empty)
				{
					// A drag starts only after the pointer moves beyond the system drag rectangle
					// in either axis. For example, with a 4-pixel width, a 5-pixel horizontal move
					// starts it and a 3-pixel move does not, so plain clicks still select tabs.
					if (Math.Abs(e.X - _tabDragPt.X) > SystemInformation.DragSize.Width ||
					   Math.Abs(e.Y - _tabDragPt.Y) > SystemInformation.DragSize.Height)
					{
						// Blocks until the drop ends. TabControlDragOver does the reordering while
						// this call is running.
						xtraTabControlWordProcessor.DoDragDrop(sender, DragDropEffects.Move);
					}
				}
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		/// <summary>
		/// Point.Empty doubles as the "no drag pending" marker that TabControlMouseMove checks.
		/// </summary>
		private void ResetTabControlDrag()
		{
			_tabDragPreviousPage = null;
			_tabDragPage = null;
			_tabDragPt = Point.Empty;
		}

		/// <summary>
		/// A press in a tree clears any pending tab drag state.
		/// </summary>
		private void TreeMouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				ResetTabControlDrag();
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		/// <summary>
		/// Removes the tab-strip popup menu from the tab control. TabControlMouseDown puts it back
		/// on the next press on the tabs.
		/// </summary>
		public void RichEditMouseDown()
		{
			ribbonControl1.SetPopupContextMenu(xtraTabControlWordProcessor, null);
		}

		/// <summary>
		/// Only the three picture backgrounds and the three label colours change here. The fixed
		/// dark background colour is used only when DarkTheme is on.
		/// </summary>
		private void SetUpDarkSkin(bool opening)
		{
			Color backColor = Color.FromArgb(38, 38, 38);
			Color foreColor = DarkTheme ? Color.FromArgb(218, 218, 218) : Color.FromArgb(60, 60, 60);
			pictureEdit1.Properties.Appearance.BackColor = DarkTheme ? backColor : Color.White;
			pictureEdit2.Properties.Appearance.BackColor = DarkTheme ? backColor : Color.White;
			pictureEdit3.Properties.Appearance.BackColor = DarkTheme ? backColor : Color.White;

			singleDocumentLabel.ForeColor = foreColor;
			backupLabel.ForeColor = foreColor;
			recentLabel.ForeColor = foreColor;

			// The recent list is redrawn only when the theme changes after startup, not during
			// opening.
			if (!opening)
			{
				RedrawRecentStartPageList();
			}
		}

		/// <summary>
		/// Fires repeatedly and records daily counts only when the setting is on and the clock is
		/// near the end of the day.
		/// </summary>
		private void dailyWordCountEv(object sender, System.EventArgs e)
		{
			try
			{
				AppSettings appSettings = _settingsService.LoadAppSettings();
				if (appSettings.DailyWordCount)
				{
					DateTime now = DateTime.Now;
					DateTime onedayTimeEnd = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59);
					// The cast truncates. At 23:52:00 the gap to 23:59:59 is 7 min 59 s, giving 7,
					// which passes the check below. At 23:49:00 it gives 10, which does not. Each
					// firing inside the window starts another thread.
					int mins = (int)onedayTimeEnd.Subtract(now).TotalMinutes;
					if (mins < 10)
					{
						// within 10 minutes of end of day
						Thread thread = new Thread(DoDailyWordCount);
						thread.Start();
					}
				}
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		/// <summary>
		/// Runs on the worker thread started by dailyWordCountEv and passes both content trees and
		/// an empty string to the book service.
		/// </summary>
		public void DoDailyWordCount()
		{
			_bookService.SetDailyWordCounts(_viewModel.ContentTree, _viewModel.FragmentsTree, string.Empty);
		}

		/// <summary>
		/// Maps the combo index to a type: 1 is Fragments, 2 is All, and any other index, including
		/// 0 or none selected (-1), falls back to Document. The type is stored in a static on
		/// DailyStatsViewModel, not per row.
		/// </summary>
		private void SetStatsType()
		{
			if (statsTypeCombo.SelectedIndex == 1)
			{
				DailyStatsViewModel.Type = StatsType.Fragments;
			}
			else if (statsTypeCombo.SelectedIndex == 2)
			{
				DailyStatsViewModel.Type = StatsType.All;
			}
			else
			{
				DailyStatsViewModel.Type = StatsType.Document;
			}
			// Rebinds and recomputes the footer so the totals are taken again after the type
			// change.
			RefreshStatsGrid();
			gridView1.UpdateTotalSummary();
		}

		private void RefreshStatsGrid()
		{
			// Reassigning the same list and forcing a layout pass makes the grid redraw from
			// _DailyStats.
			gridStats.DataSource = _DailyStats;
			gridStats.MainView.LayoutChanged();
		}

		private bool DailyWordCountActive()
		{
			AppSettings appSettings = _settingsService.LoadAppSettings();
			return appSettings.DailyWordCount;
		}

		private void WordCountTotalCalculate(object sender, DevExpress.Data.CustomSummaryEventArgs e)
		{
			try
			{
				// Only the Finalize stage sets a value, and the start and calculate stages are
				// ignored. The footer comes from the first stats row, not from summing the column.
				if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Finalize)
				{
					GridColumnSummaryItem column = e.Item as GridColumnSummaryItem;
					if(column == null)
					{
						return;
					}

					// With an empty list the total is left unset.
					if (_DailyStats.Any())
					{
						DailyStatsViewModel totalModel = _DailyStats[0];

						if (column.FieldName == "DisplayTotalWordCount")
						{
							e.TotalValue = totalModel.TotalWordCount;
						}
						else
						{
							// Every other custom summary column shows the label text instead of a
							// number.
							e.TotalValue = "Total: ";
						}
					}
				}
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		private void StatsTypeChange(object sender, System.EventArgs e)
		{
			try
			{
				SetStatsType();
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		private void RefreshWordCount()
		{
			try
			{
				// The wait cursor is reset on both the success path and the exception path.
				Cursor.Current = Cursors.WaitCursor;
				// The save result is ignored here, so counts are recomputed even if saving failed.
				PerformSave();
				// The grid is unbound before the counts are recomputed and the stats reloaded.
				gridStats.DataSource = null;
				_bookService.SetDailyWordCounts(_viewModel.ContentTree, _viewModel.FragmentsTree, string.Empty);
				_DailyStats = _bookService.GetDailyStats();
				RefreshStatsGrid();
				Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				Cursor.Current = Cursors.Default;
				Logger.LogException(ex, true);
			}
		}

		private void refreshWordCountClick(object sender, System.EventArgs e)
		{
			RefreshWordCount();
		}

		private void MailingListClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				GeneralHelper.OpenUrl("https://www.writing-app.example/Home/MailingList/", true, 0);
			}
			catch (Exception ex)
			{
				Cursor.Current = Cursors.Default;
				Logger.LogException(ex, true);
			}
		}

		/// <summary>
		/// Returns false only when a newer version is found and the user chooses Yes to download.
		/// Every other outcome, including No, Cancel, a failed check or an exception, returns true.
		/// The silent flag hides the "latest version" and failure messages, but never the download
		/// prompt.
		/// </summary>
		private bool DoCheckForUpdates(bool silent)
		{
			bool retVal = true;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				Logger.Log("Checking for updates", Logtype.Information);

				Atomic.Api.UpdatesOut resp = new Updates().CheckForUpdates();
				Logger.Log("Updates checked", Logtype.Information);

				if (resp != null)
				{
					AppSettings appSettings = _settingsService.LoadAppSettings();
					// The last-check date is stored only when the server answered.
					appSettings.LastUpdatedDate = DateTime.Now.ToShortDateString();
					_settingsService.SaveAppSettings(appSettings);

					// Both the server version string and the fixed version string are converted
					// with ToFloatDefault and compared as floats.
					if (resp.LatestVersion.ToFloatDefault(1f) > "6".ToFloatDefault(1f))
					{
						Logger.Log("Update available", Logtype.Information);
						string prompt = "A new version of Atomic Scribbler is available. Do you want to download?";
						if (XtraMessageBox.Show(prompt, "Question", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							retVal = false;
							Logger.Log("Getting new version", Logtype.Information);
							GeneralHelper.OpenUrl(resp.DownloadURL, true, 0);
						}
					}
					else
					{
						Logger.Log("Using latest version", Logtype.Information);
						if (silent == false)
						{
							XtraMessageBox.Show("You are using the latest version of Atomic Scribbler.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
				}
				else
				{
					Logger.Log("Update check failed", Logtype.Information);
					if (silent == false)
					{
						XtraMessageBox.Show("Unable to check for updates at this time.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, true);
				if (silent == false)
				{
					XtraMessageBox.Show("Unable to check for updates at this time.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			finally
			{
				// Runs on every path, so the settings dialog's check-now flag is always cleared
				// and the cursor restored.
				SettingsDlg.CheckForUpdatesNow = false;
				Cursor.Current = Cursors.Default;
			}
			return retVal;
		}

		private void PastePlainTextClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				PerformPasteSpecial();
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		/// <summary>
		/// This click recomputes and saves the word counts before opening the chart. ChartClick
		/// below opens it with the counts as they are.
		/// </summary>
		private void chartClick(object sender, System.EventArgs e)
		{
			try
			{
				RefreshWordCount();
				OpenCurrentChart();
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		private void ChartClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				OpenCurrentChart();
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		/// <summary>
		/// Sets the stats type to Document before fetching the current chart. If OpenChart throws,
		/// the cursor is still reset, but the exception reaches the caller and ShowChart is not
		/// called.
		/// </summary>
		private void OpenCurrentChart()
		{
			DailyStatsViewModel.Type = StatsType.Document;
			ChartViewModel model = _bookService.GetCurrentChart();
			// This empty response is replaced by the service result. It is never used, because an
			// exception skips ShowChart.
			ChartsResponse response = new ChartsResponse();

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				response = _bookService.OpenChart(model);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			ShowChart(model, response);
		}

		/// <summary>
		/// Shows the uploaded chart's page, for the current chart and for one chosen in the charts dialog.
		/// </summary>
		internal static void ShowChart(ChartViewModel model, ChartsResponse response)
		{
			// Only HTTP-style status 200 opens the page, which is addressed by the model's
			// UniqueId. Any other status shows the response message.
			if (response.Status == 200)
			{
				GeneralHelper.OpenUrl($"https://www.writing-app.example/Charts/?chart={model.UniqueId}", false, 0);
			}
			else
			{
				XtraMessageBox.Show(string.Format("Unable to open chart: {0}", response.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void OpenChartDialog()
		{
			List<ChartViewModel> charts = _bookService.GetAllCharts();
			ChartsDlg dlg = new ChartsDlg(_bookService, charts);
			// Modal, so this call returns only after the dialog closes.
			dlg.ShowDialog();
		}

		private void ConfigureCharts(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				OpenChartDialog();
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		private void statsMenuClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				// Pressing the button first makes statsClick take its show branch.
				barStatsBtn.Down = true;
				statsClick(sender, e);
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		private void DailyStatsPopup(object sender, System.EventArgs e)
		{
			try
			{
				// With daily word counts off, all three stats items are disabled. When they are
				// on, the configure item is enabled only if the book service reports active
				// charts.
				if (!DailyWordCountActive())
				{
					dailyFiguresBtn.Enabled = false;
					currentMonthStatsBtn.Enabled = false;
					configureStatsBtn.Enabled = false;
				}
				else
				{
					bool enableChartsBasedOnExist = _bookService.ActiveChartsExist();
					dailyFiguresBtn.Enabled = true;
					currentMonthStatsBtn.Enabled = true;
					configureStatsBtn.Enabled = enableChartsBasedOnExist;
				}
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		/// <summary>
		/// Shows or hides the right panel and its splitter together.
		/// </summary>
		private void PerformRightVisible(bool visible)
		{
			try
			{
				panelControlRight.Visible = visible;
				splitterControl2.Visible = visible;
				// If the right section started closed, the research tree is expanded on the first
				// call, shown or hidden, and then never again.
				if (_rightSectionClosedOnStart)
				{
					DoExpandForTree(treeListResearch);
					_rightSectionClosedOnStart = false;
				}
				// Hiding the panel while a note is the active item would leave the focus on a
				// hidden note, so the active item falls back to the active page's item, or null if
				// there is none.
				if (!panelControlRight.Visible && _activeItem != null && _activeItem.ItemType == ItemType.Note)
				{
					_activeItem = null;
					TreeList activeTree = GetActiveLeftTree();
					// SetActivePage is skipped when the left tree already has focus, so that focus
					// is not taken away.
					if (ActiveControl != activeTree)
					{
						SetActivePage();
					}
					if (_activePage != null)
					{
						_activeItem = _activePage.PageItemDetails;
					}
					RefreshTree();
					UpdateCaption();
				}
				DoEnable();
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		private void PerformLeftVisible(bool visible)
		{
			try
			{
				panelControlLeft.Visible = visible;
				splitterControl1.Visible = visible;

				// On the first call after starting closed, whichever of the three trees is active
				// is expanded once.
				if (_leftSectionClosedOnStart)
				{
					if (GetActiveLeftTree() == treeListManuscript)
					{
						DoExpandForTree(treeListManuscript);
					}
					else if (GetActiveLeftTree() == treeListFragments)
					{
						DoExpandForTree(treeListFragments);
					}
					else if (GetActiveLeftTree() == treeListResearch)
					{
						DoExpandForTree(treeListResearch);
					}
					_leftSectionClosedOnStart = false;
				}

				// Focus moves to the active tree only when the panel is shown.
				if (panelControlLeft.Visible)
				{
					ActiveControl = GetActiveLeftTree();
				}

				SetStateOfLeftSectionButtons();
				DoEnable();
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		/// <summary>
		/// Calls PerformRightVisible only when the panel is hidden, so its first-call and note
		/// handling do not rerun for an already visible panel.
		/// </summary>
		private void MakeRightPanelVisible()
		{
			if (panelControlRight.Visible == false)
			{
				PerformRightVisible(true);
			}
		}

		private void MakeLeftPanelVisible()
		{
			if (panelControlLeft.Visible == false)
			{
				PerformLeftVisible(true);
			}
		}

		/// <summary>
		/// Reads the toggle button's Down state after the click. Pressed shows the manuscript tab
		/// and unpressed hides the whole left panel. Unlike the other panel handlers, this one has
		/// no try/catch.
		/// </summary>
		private void ContentClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (documentBtn.Down)
			{
				xtraTabControlLeft.SelectedTabPage = xtraTabPageManuscript;
				MakeLeftPanelVisible();
				// The manuscript tree is expanded only on the first time it is shown, and
				// _firstOpenDocument prevents any repeat.
				if (_firstOpenDocument == false)
				{
					DoExpandForTree(treeListManuscript);
					_firstOpenDocument = true;
				}
			}
			else
			{
				PerformLeftVisible(false);
			}
			SetStateOfLeftSectionButtons();
			DoEnable();
			RefreshTree();
		}

		private void FindInProjectClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				// Hiding uses the same left-panel path as the tree buttons.
				if (SearchAllBtn.Down)
				{
					DoFindInProjectAction();
				}
				else
				{
					PerformLeftVisible(false);
				}
				SetStateOfLeftSectionButtons();
				DoEnable();
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		private void FragmentsClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				if (fragmentsBtn.Down)
				{
					xtraTabControlLeft.SelectedTabPage = xtraTabPageFragments;

					MakeLeftPanelVisible();
					if (_firstOpenFragments == false)
					{
						DoExpandForTree(treeListFragments);
						_firstOpenFragments = true;
					}
				}
				else
				{
					PerformLeftVisible(false);
				}
				SetStateOfLeftSectionButtons();
				DoEnable();
				RefreshTree();
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		private void ResearchClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				if (ResearchBtn.Down)
				{
					xtraTabControlRight.SelectedTabPage = xtraTabPageResearchRight;
					MakeRightPanelVisible();
					if (_firstOpenResearch == false)
					{
						DoExpandForTree(treeListResearch);
						_firstOpenResearch = true;
					}
				}
				else
				{
					PerformRightVisible(false);
				}
				SetStateOfRightSectionButtons();
				DoEnable();
				// Switching the right panel away from notes drops a note that is the active item.
				ResetActiveItemAwayFromNotes();
				RefreshTree();
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		/// <summary>
		/// Unlike the other right-panel handlers, this one does not clear a note from _activeItem,
		/// because the notes tab is the one being shown.
		/// </summary>
		private void NotesClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				if (notesBtn.Down)
				{
					xtraTabControlRight.SelectedTabPage = xtraTabPageNotes;
					MakeRightPanelVisible();
				}
				else
				{
					PerformRightVisible(false);
				}
				SetStateOfRightSectionButtons();
				DoEnable();
				RefreshTree();
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		private void PopulateDailyStatsGrid()
		{
			try
			{
				// The grid is unbound first, and SetStatsType is called before _DailyStats is
				// loaded, so its rebind uses the old list.
				gridStats.DataSource = null;
				SetStatsType(); // this populates the grid for a default of 'ContentOnly'
				// The grid is bound to the fresh stats only after this load.
				_DailyStats = _bookService.GetDailyStats();
				RefreshStatsGrid();
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}

		/// <summary>
		/// With daily counts off, only a message is shown and the panels are left unchanged.
		/// </summary>
		private void statsClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
                bool dailyWC = DailyWordCountActive();
                if (dailyWC == false)
				{
					XtraMessageBox.Show("Daily Word Counts are switched off. Visit the Settings dialog to switch them on.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				if (barStatsBtn.Down)
				{
					xtraTabControlRight.SelectedTabPage = tabPageStats;
					// Stats are loaded lazily, only on the first show. After that RefreshWordCount
					// reloads them.
					if (_DailyStats == null)
					{
						Cursor.Current = Cursors.WaitCursor;
						PopulateDailyStatsGrid();
						Cursor.Current = Cursors.Default;
					}
					MakeRightPanelVisible();
				}
				else
				{
					PerformRightVisible(false);
				}
				SetStateOfRightSectionButtons();
				DoEnable();
				ResetActiveItemAwayFromNotes();
				RefreshTree();
			}
			catch (Exception ex)
			{
				Cursor.Current = Cursors.Default;
				Logger.LogException(ex, true);
			}
		}
		private void smartEditOpenClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				if (smartEditBtn.Down)
				{
					// Showing smart edit also switches the ribbon to its page if another ribbon
					// page is selected.
					xtraTabControlRight.SelectedTabPage = SmartEdit;
					MakeRightPanelVisible();
					if (ribbonControl1.SelectedPage != ribbonPageSmartEdit)
					{
						ribbonControl1.SelectedPage = ribbonPageSmartEdit;
					}
				}
				else
				{
					PerformRightVisible(false);
				}
				SetStateOfRightSectionButtons();
				DoEnable();
				ResetActiveItemAwayFromNotes();
				RefreshTree();
			}
            catch (Exception ex)
            {
                Logger.LogException(ex, true);
            }
		}
        /// <summary>
        /// Clears _activeItem only when it is a note, so other selections survive a right-panel
        /// switch.
        /// </summary>
        private void ResetActiveItemAwayFromNotes()
		{
			if (_activeItem != null && _activeItem.ItemType == ItemType.Note)
			{
				_activeItem = null;
			}
		}
		/// <summary>
		/// Disposes the components container only when called with disposing true, then lets the
		/// base form release the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
