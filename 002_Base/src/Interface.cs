/*
 * Applies changes to WinForms controls from any thread. Each public method checks InvokeRequired
 * on a control it was given. When the call comes from another thread, the method calls itself
 * again through a private delegate of the same signature via Control.Invoke, which blocks the
 * caller until the UI thread has run it. On the UI thread, an enum argument picks the change to
 * make. Tool bar and status strip entries are addressed by fixed index, so those controls must
 * keep a matching item layout. DialogForm and SetActionControlButton read and write the static
 * flags on State, and ShowListComPort reads CSettingProgramm.bShowListAdapter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Base
{
	public class Interface
	{
		/// <summary>
		/// Each delegate mirrors its method's parameter list. The re-invoking object arrays pass
		/// every parameter, optional ones included, because a delegate invoked through
		/// Control.Invoke does not fill in default values.
		/// </summary>
		delegate void AddItemsModulDelegate(TreeView treeList, int MaxItems);

		public object lockerFindAdapter = new object();
		public object lockerInterfice = new object();
		delegate void CloseForm(Form FormForChange, StatusDialog staty,
		                        string str, Button Button1 = null,
		                        ProgressBar ProgressBar1 = null, Label Text1 = null);
		public bool m_StopProramm;
		/// <summary>
		/// Performs one form or dialog change chosen by staty. The Button1, ProgressBar1 and Text1
		/// arguments are needed only by the states that use them.
		/// </summary>
		public void DialogForm(Form FormForChange, StatusDialog staty, string str,
		                       Button Button1 = null, ProgressBar ProgressBar1 = null, Label Text1 = null)
		{
			// A disposed form can no longer be invoked on, so the call does nothing. A null form
			// throws before this check.
			if(FormForChange.IsDisposed) return;
			if(FormForChange.InvokeRequired == true) {
				CloseForm d = DialogForm;
				FormForChange.Invoke(d, new object[] {FormForChange, staty, str, Button1, ProgressBar1, Text1});
			}
			else {
				if(staty == StatusDialog.eMaxSizeDisable) {
					// Chained assignment sets MinimumSize, then MaximumSize, then ClientSize to
					// the form's current outer size, which pins the size. MaximizeBox is turned
					// off as well.
					FormForChange.ClientSize =  FormForChange.MaximumSize =  FormForChange.MinimumSize = new Size(FormForChange.Width, FormForChange.Height);
					FormForChange.MaximizeBox = false;
				}
				else if(staty == StatusDialog.eClose) {
					// Closes and disposes the form and clears State.bOpenWindow so the next eOpen
					// will show a window again. Nulling the parameter affects only this local
					// copy.
					FormForChange.Close();
					FormForChange.Dispose();
					FormForChange = null;
					State.bOpenWindow = false;
				}
				else if(staty == StatusDialog.eOpen) {
					// The form is shown only when State.bOpenWindow is false. The flag is set true
					// either way, so while one window is open, eOpen calls on other forms do not
					// show them.
					if(State.bOpenWindow == false) {
						FormForChange.Show();
					}
					State.bOpenWindow = true;
				}
				else if(staty == StatusDialog.eShowDialog) {
					FormForChange.Visible = true;
				}
				else if(staty == StatusDialog.eShowButton) {
					// eShowButton and eVisibleButton_NOT need a non-null Button1, and
					// eVisibleProgress_NOT needs ProgressBar1; otherwise a NullReferenceException
					// is thrown.
					Button1.Enabled = true;
				}
				else if(staty == StatusDialog.eVisibleButton_NOT) {
					Button1.Visible = false;
				}
				else if(staty == StatusDialog.eVisibleProgress_NOT) {
					ProgressBar1.Visible = false;
				}
				else if(staty == StatusDialog.eSetText) {
					// A new Font is built on each call. When it equals the label's current font,
					// it is disposed rather than assigned, so no unused Font object is left
					// behind.
					Font fnt = new Font("Microsoft Sans Serif",11);
					if(fnt.Equals(Text1.Font)) fnt.Dispose();
					else Text1.Font = fnt;
					Text1.Text = str;
					// The position 40/5 holds only when the label has no parent. With a parent,
					// Top becomes half the progress bar's Top (for example, bar Top 80 gives 40).
					// Left centers the label: parent width 300 and label width 120 give 150-60 =
					// 90.
					Text1.Top = 40;
					Text1.Left = 5;
					FormForChange.Text = "";
					Control cntrl = Text1.Parent;
					if(cntrl != null) {
						if(ProgressBar1 != null) {
							int center = ProgressBar1.Top/2;
							Text1.Top = center;
						}
						int p, o;
						p = cntrl.Width/2;
						o = Text1.Width/2;
						Text1.Left = p-o;
					}
				}
			}
		}
		
		
		delegate void SetActionControl(ToolStrip ToolBarForChange, TypWindows State, bool bSetValue = false, 
		                               string str = null, TypeActionForControl action = TypeActionForControl.eAdd,
		                               ToolStripComboBox Combo = null, ToolStripButton Btn = null, CheckBox  chk= null);
		
		/// <summary>
		/// Switches groups of tool bar items on or off for the window state in TypeW. The
		/// eFindAdapter, eEnableButton and eCheck states act instead on the passed combo, button or
		/// check box. Items are addressed by index, so the tool bar needs at least 12 items for the
		/// full sets; otherwise an ArgumentOutOfRangeException is thrown.
		/// </summary>
		public void SetActionControlButton(ToolStrip ToolBarForChange, TypWindows TypeW, bool bSetValue = false, 
		                                   string str = null, TypeActionForControl action = TypeActionForControl.eAdd,
		                                  ToolStripComboBox Combo = null, ToolStripButton Btn = null, CheckBox Chk= null)
		{
			if(ToolBarForChange.IsDisposed) return;
			if(ToolBarForChange.InvokeRequired == true) {
				SetActionControl d = SetActionControlButton;
				ToolBarForChange.Invoke(d, new object[] {ToolBarForChange, TypeW,
				                        bSetValue, str, action, Combo, Btn, Chk});
			}
			else {
				if(TypeW	== TypWindows.eClose) {
					ToolBarForChange.Items[1].Enabled = true;
				}
				else if(TypeW == TypWindows.eGetInfoSystem) {
					ToolBarForChange.Items[1].Enabled = false;
					ToolBarForChange.Items[3].Enabled = false;
					ToolBarForChange.Items[4].Enabled = false;
					ToolBarForChange.Items[5].Enabled = false;
					ToolBarForChange.Items[7].Enabled = false;
					ToolBarForChange.Items[8].Enabled = false;
					ToolBarForChange.Items[9].Enabled = false;
					ToolBarForChange.Items[10].Enabled = false;
					ToolBarForChange.Items[11].Enabled = false;
				}
				else if(TypeW == TypWindows.eDefaultReset) {
					ToolBarForChange.Items[1].Enabled = true;
					ToolBarForChange.Items[3].Enabled = true;
					ToolBarForChange.Items[4].Enabled = true;
					ToolBarForChange.Items[5].Enabled = true;
					ToolBarForChange.Items[7].Enabled = true;
					ToolBarForChange.Items[8].Enabled = true;
					ToolBarForChange.Items[9].Enabled = true;
					ToolBarForChange.Items[10].Enabled = true;
					ToolBarForChange.Items[11].Enabled = true;
				}
				else if(TypeW == TypWindows.eLoadConfig) {
					// Both branches write !State.bLoadConfig into items 1, 3–5, 7, 8 and 11. While
					// a configuration loads they are disabled, and afterwards they are enabled.
					// Items 9 and 10 are left as they were.
					if(State.bLoadConfig == true) {
						ToolBarForChange.Items[1].Enabled = !State.bLoadConfig;
						ToolBarForChange.Items[3].Enabled = !State.bLoadConfig;
						ToolBarForChange.Items[4].Enabled = !State.bLoadConfig;
						ToolBarForChange.Items[5].Enabled = !State.bLoadConfig;
						ToolBarForChange.Items[7].Enabled = !State.bLoadConfig;
						ToolBarForChange.Items[8].Enabled = !State.bLoadConfig;
						ToolBarForChange.Items[11].Enabled = !State.bLoadConfig;
					}
					else if(State.bLoadConfig == false) {
						ToolBarForChange.Items[1].Enabled = !State.bLoadConfig;
						ToolBarForChange.Items[3].Enabled = !State.bLoadConfig;
						ToolBarForChange.Items[4].Enabled = !State.bLoadConfig;
						ToolBarForChange.Items[5].Enabled = !State.bLoadConfig;
						ToolBarForChange.Items[7].Enabled = !State.bLoadConfig;
						ToolBarForChange.Items[8].Enabled = !State.bLoadConfig;
						ToolBarForChange.Items[11].Enabled = !State.bLoadConfig;
					}
				}
				else if(TypeW == TypWindows.eLoadLog) {
					// Items 1, 9 and 10 follow !State.bReadLog, so they are disabled while a log
					// is being read.
					if(State.bReadLog == true) {
						ToolBarForChange.Items[1].Enabled = !State.bReadLog;
						ToolBarForChange.Items[9].Enabled = !State.bReadLog;
						ToolBarForChange.Items[10].Enabled = !State.bReadLog;
					}
					else if(State.bReadLog == false) {
						ToolBarForChange.Items[1].Enabled = !State.bReadLog;
						ToolBarForChange.Items[9].Enabled = !State.bReadLog;
						ToolBarForChange.Items[10].Enabled = !State.bReadLog;
					}
				}
				else if(TypeW == TypWindows.eSaveConfig) {
					// Same item set and rule as eLoadConfig, driven by State.bSaveConfig.
					if(State.bSaveConfig == true) {
						ToolBarForChange.Items[1].Enabled = !State.bSaveConfig;
						ToolBarForChange.Items[3].Enabled = !State.bSaveConfig;
						ToolBarForChange.Items[4].Enabled = !State.bSaveConfig;
						ToolBarForChange.Items[5].Enabled = !State.bSaveConfig;
						ToolBarForChange.Items[7].Enabled = !State.bSaveConfig;
						ToolBarForChange.Items[8].Enabled = !State.bSaveConfig;
						ToolBarForChange.Items[11].Enabled = !State.bSaveConfig;
					}
					else if(State.bSaveConfig == false) {
						ToolBarForChange.Items[1].Enabled = !State.bSaveConfig;
						ToolBarForChange.Items[3].Enabled = !State.bSaveConfig;
						ToolBarForChange.Items[4].Enabled = !State.bSaveConfig;
						ToolBarForChange.Items[5].Enabled = !State.bSaveConfig;
						ToolBarForChange.Items[7].Enabled = !State.bSaveConfig;
						ToolBarForChange.Items[8].Enabled = !State.bSaveConfig;
						ToolBarForChange.Items[11].Enabled = !State.bSaveConfig;
					}
				}
				else if(TypeW == TypWindows.eFindAdapter) {
					// A non-null combo is always reset to white first, which removes any
					// connection colour set by LightListComPort. Every action below needs Combo
					// non-null, except the port actions, which need Btn instead.
					if(Combo != null) {
						Combo.BackColor = Color.FromArgb(255,255,255);
					}
					if(action == TypeActionForControl.eClear) {
						Combo.Items.Clear();
						Combo.Text = null;
					}
					else if(action == TypeActionForControl.eAdd) {
						if(!string.IsNullOrEmpty(str)) {
							Combo.Items.Add(str);
						}
					}
					else if(action == TypeActionForControl.eEnabled) {
						Combo.Enabled = bSetValue;
					}
					else if(action == TypeActionForControl.eIndexShowStringComboBox) {
						// Selects the first entry. An empty list throws
						// ArgumentOutOfRangeException.
						Combo.SelectedIndex = 0;
					}
					else if(action== TypeActionForControl.eClosePort) {
						
						// eClosePort unchecks the port button and eOpenPort checks it. Each
						// changes the state only when it differs.
						if(Btn.Checked == true) {
							Btn.Checked = false;
						}
					}
					else if(action == TypeActionForControl.eOpenPort) {
						if(Btn.Checked == false) {
							Btn.Checked = true;
						}
					}
				}
				else if(TypeW == TypWindows.eEnableButton) {
					if(action == TypeActionForControl.eEnabled) {
						Btn.Enabled = bSetValue;
					}
				}
				else if(TypeW == TypWindows.eCheck) {
					// eCheck always clears the check box; bSetValue is not consulted.
					Chk.Checked = false;
				}
				else if(TypeW == TypWindows.eLoadLogGM) {
					// Items 1–3 first follow !State.bReadLog. With eEnabled, item 1 is then forced
					// on and items 2 and 3 take bSetValue, overriding the first lines. For
					// example, bReadLog true with eEnabled and false gives item 1 on and items 2
					// and 3 off. With the default eAdd action, only the first three lines apply.
					ToolBarForChange.Items[1].Enabled = !State.bReadLog;
					ToolBarForChange.Items[2].Enabled = !State.bReadLog;
					ToolBarForChange.Items[3].Enabled = !State.bReadLog;
					if(action == TypeActionForControl.eEnabled) {
						ToolBarForChange.Items[1].Enabled = true;
						ToolBarForChange.Items[2].Enabled = bSetValue;
						ToolBarForChange.Items[3].Enabled = bSetValue;
					}
				}
			}
		}
		delegate void ShowListAdapter(Form FormForChange, ToolStripComboBox Combo);
		/// <summary>
		/// When the adapter list setting is off, a drop-down height of 1 pixel keeps the list from
		/// opening usefully. When it is on, the list gets 200 pixels.
		/// </summary>
		public void ShowListComPort(Form FormForChange, ToolStripComboBox Combo)
		{
			if(FormForChange.IsDisposed) return;
			if(FormForChange.InvokeRequired == true) {
				ShowListAdapter d = ShowListComPort;
				FormForChange.Invoke(d, new object[] {FormForChange, Combo});
			}
			else {
				if(CSettingProgramm.bShowListAdapter == false) {
					Combo.DropDownHeight = 1;
				}
				else {
					Combo.DropDownHeight = 200;
				}
			}
		}
		
		delegate void LightListAdapter(Form FormForChange, ToolStripComboBox Combo, LightComPort Light);
		public void LightListComPort(Form FormForChange, ToolStripComboBox Combo, LightComPort Light)
		{
			// Colours the port combo by connection state: green (73,230,99) connected, white not
			// connected, red error, yellow waiting. The null/disposed check is repeated just
			// before Invoke, since the form may close while the call waits.
			if(FormForChange == null || FormForChange.IsDisposed) return;
			if(FormForChange.InvokeRequired == true) {
				LightListAdapter d = LightListComPort;
				if(FormForChange == null || FormForChange.IsDisposed) return;
				FormForChange.Invoke(d, new object[] {FormForChange, Combo, Light});
			}
			else {
				if(Light == LightComPort.eConnected) {
					// Assigning only when the colour differs avoids repainting a combo that is
					// already green.
					if(Combo.BackColor != Color.FromArgb(73,230,99)) {
						Combo.BackColor = Color.FromArgb(73,230,99);
					}
				}
				else if(Light == LightComPort.eNotConnected) {
					Combo.BackColor = Color.FromArgb(255,255,255);
				}
				else if(Light == LightComPort.eError) {
					Combo.BackColor = Color.FromArgb(255,0,0);
				}
				else if(Light == LightComPort.eWaitConnected) {
					Combo.BackColor = Color.FromArgb(255,255,0);
				}
			}
		}
		
		
		
		delegate void LightListAdapterTcpIp(Form FormForChange, ToolStripMenuItem Item, LightComPort Light);
		/// <summary>
		/// Uses the same colour scheme and checks as LightListComPort, applied to a menu item for
		/// the TCP/IP connection.
		/// </summary>
		public void LightListTcpIp(Form FormForChange, ToolStripMenuItem Item, LightComPort Light)
		{
			if(FormForChange == null || FormForChange.IsDisposed) return;
			if(FormForChange.InvokeRequired == true) {
				LightListAdapterTcpIp d = LightListTcpIp;
				if(FormForChange == null || FormForChange.IsDisposed) return;
				FormForChange.Invoke(d, new object[] {FormForChange, Item, Light});
			}
			else {
				if(Light == LightComPort.eConnected) {
					if(Item.BackColor != Color.FromArgb(73,230,99)) {
						Item.BackColor = Color.FromArgb(73,230,99);
					}
				}
				else if(Light == LightComPort.eNotConnected) {
					Item.BackColor = Color.FromArgb(255,255,255);
				}
				else if(Light == LightComPort.eError) {
					Item.BackColor = Color.FromArgb(255,0,0);
				}
				else if(Light == LightComPort.eWaitConnected) {
					Item.BackColor = Color.FromArgb(255,255,0);
				}
			}
		}
		
		
		
		delegate void ProgressBarDelegate(ProgressBar dp, object value);
		public void UpdateProgressBar(ProgressBar ProgressBarForChange, object value)
		{
			if(ProgressBarForChange.InvokeRequired == true) {
				ProgressBarDelegate d = UpdateProgressBar;
				ProgressBarForChange.Invoke(d, new object[] {ProgressBarForChange, value});
			}
			else {
				// Advances the bar by one step per call, and only while Value is below Maximum,
				// because a Value above Maximum would throw. For example, with Maximum 10 and
				// Value 10 nothing changes.
				if(ProgressBarForChange.Maximum > ProgressBarForChange.Value) {
					ProgressBarForChange.Value++;
				}
			}
		}
		
		public void AddItemsModulAutoCall(TreeView treeList, int MaxItems)
		{
			if(treeList.InvokeRequired == true) {
				AddItemsModulDelegate d = AddItemsModulAutoCall;
				treeList.Invoke(d, new object[] {treeList, MaxItems});
			}
			else {
				// Adds the two fixed-caption root nodes whenever the node count is at most
				// MaxItems. For example, with MaxItems 5 and 5 nodes the tree grows to 7, and with
				// 6 nodes nothing is added.
				if(treeList.Nodes.Count <= MaxItems) {
					treeList.Nodes.Add("Параметры блока автодозвона");
					treeList.Nodes.Add("Дополнительные параметры блока автодозвона");
				}
			}
		}
		
		delegate void OnSetTextToolStripStatus(StatusStrip DataForChange, string moreText, TypeDeviceGM type);
		public void SetTextToolStripStatus(StatusStrip DataForChange, string moreText, TypeDeviceGM type)
		{
			if(DataForChange.InvokeRequired == true) {
				OnSetTextToolStripStatus d = SetTextToolStripStatus;
				DataForChange.Invoke(d, new object[] {DataForChange, moreText, type});
			}
			else {
				// The listed GM device types write into status item 5, and GMPOST writes into item
				// 0. Any other type leaves the strip unchanged.
				if(type == TypeDeviceGM.GMV2Grand ||
				   type == TypeDeviceGM.GMV3Grand ||
				   type == TypeDeviceGM.GMV3Grand ||
				   type == TypeDeviceGM.GMV2_PU ||
				   type == TypeDeviceGM.GMV2Mag ||
				   type == TypeDeviceGM.GMV3Mag ||
				   type == TypeDeviceGM.GMLog ||
				   type == TypeDeviceGM.GMUpdateTime) {
					DataForChange.Items[5].Text = moreText;
				}
				else if(type == TypeDeviceGM.GMPOST) {
					DataForChange.Items[0].Text = moreText;
				}
			}
		}
		
		delegate void OnSetTextBox(TextBox DataForChange, string moreText, Color clr);
		public void SetTextTextBox(TextBox DataForChange, string moreText, Color clr)
		{
			if(DataForChange.InvokeRequired == true) {
				OnSetTextBox d = SetTextTextBox;
				DataForChange.Invoke(d, new object[] {DataForChange, moreText, clr});
			}
			else {
				// Text and background colour are set together in the same UI-thread call.
				DataForChange.Text = moreText;
				DataForChange.BackColor = clr;
			}
		}
		
		delegate void OnShowDataGrid(DataGridView DataForChange, TypeActionForControl TypeAction, bool bSetValue);
		public void ShowDataGrid(DataGridView DataForChange, TypeActionForControl TypeAction, bool bSetValue)
		{
			if(DataForChange.InvokeRequired == true) {
				OnShowDataGrid d = ShowDataGrid;
				DataForChange.Invoke(d, new object[] {DataForChange, TypeAction, bSetValue});
			}
			else {
				// Failures such as an index out of range are logged through CError.WriteErrorFile
				// and are not passed to the caller.
				try {
					if(TypeAction == TypeActionForControl.eVisible) {
						DataForChange.Visible = bSetValue;
					}
					else if(TypeAction == TypeActionForControl.eConfigListe125) {
						// eConfigListe125 shows all columns except the last five, hides column 2,
						// renames column 3, then shows the last two again. For example, with 10
						// columns the visible ones are 0, 1, 3, 4, 8 and 9.
						for (int i=0; i < DataForChange.ColumnCount; i++) {
							if(i < DataForChange.ColumnCount-5) {
								DataForChange.Columns[i].Visible = true;
							}
							else {
								DataForChange.Columns[i].Visible = false;
							}
						}
						DataForChange.Columns[2].Visible = false;
						DataForChange.Columns[3].HeaderText = "Событие";
						DataForChange.Columns[DataForChange.ColumnCount-1].Visible = true;
						DataForChange.Columns[DataForChange.ColumnCount-2].Visible = true;
					}
				}
				catch(Exception ex) {
					CError.WriteErrorFile(ex, true);
				}
			}
		}
		
		delegate void SetActionControlButtonDelegat(Button Button, string str = null);
		public void SetActionControlButtonText(Button Button, string str = null)
		{
			if(Button.InvokeRequired == true) {
				SetActionControlButtonDelegat d = SetActionControlButtonText;
				Button.Invoke(d, new object[] { Button, str});
			}
			else {
				// A null text is passed to the button as is.
				Button.Text = str;
			}
		}
		delegate void SetActionControlButtonEnableDelegat(Button Button,
		                                                  TypeActionForControl action = TypeActionForControl.eEnabled,
		                                                  bool bState = true);
		public void SetActionControlButtonEnable(Button Button,
		                                         TypeActionForControl typ = TypeActionForControl.eEnabled,
		                                         bool bState = true)
		{
			if(Button.InvokeRequired == true) {
				SetActionControlButtonEnableDelegat d = SetActionControlButtonEnable;
				Button.Invoke(d, new object[] { Button, typ, bState});
			}
			else {
				// Only eEnabled has an effect; any other action leaves the button unchanged.
				if(typ == TypeActionForControl.eEnabled) {
					Button.Enabled = bState;
				}
			}
		}
		
		delegate void SetActionControlLabelDelegat(Label label, string str = null);
		public void SetActionControlLabelText(Label label, string str = null)
		{
			if(label.InvokeRequired == true) {
				SetActionControlLabelDelegat d = SetActionControlLabelText;
				label.Invoke(d, new object[] { label, str});
			}
			else {
				// A null text is shown as an empty string.
				label.Text = (str == null) ? (string.Empty) : str;
			}
		}
		delegate void SetActionControlLabelColorDelegat(Label label, Color clr);
		public void SetActionControlLabelColorText(Label label, Color clr)
		{
			if(label.InvokeRequired == true) {
				SetActionControlLabelColorDelegat d = SetActionControlLabelColorText;
				label.Invoke(d, new object[] { label, clr});
			}
			else {
				// Only the text colour changes; the background is left as it is.
				label.ForeColor = clr;
			}
		}
	}
}
