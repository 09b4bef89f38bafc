/*
 * Event handlers of the main window turn clicks and menu picks into device exchange, tab changes
 * and file output. They share RequestManager, Device.session_info, ScriptMachine and tabControl1.
 * Device work is queued on RequestManager.Launcher and started there, with Stop and Clear called
 * first where earlier queued work must not run. The visible tabs follow the session access level
 * in MainForm_TabsAndControlsShowHide, and writing settings follows a fixed order: commit the form
 * values, check the access level, validate, confirm, then queue.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Drawing;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;
using CommClassLib.Controls;
using System.Collections.Generic;
using System.Linq;
using CommClassLib.Device.DevDataTypes;
using CommClassLib.RequestManager;
using CommClassLib.ReportManager;
using CommClassLib.ViewManager;
using CommClassLib.Scripts;
using CommClassLib.Device;
using PelleLin.Properties;
using PelleLin.Forms.Configurator;

namespace PelleLin
{
  #region formwork
  public partial class MainForm: Form
    {
    //________________________ЗАГРУЗКА_______________________

    #region MainForm_Load [PelleLin.MainForm]
    private void MainForm_Load(object sender, EventArgs e)
      {

      }
    #endregion

    #region MainForm_FormClosing  [PelleLin.MainForm]

    /// <summary>
    /// Unsubscribes the progress handler from report_manager before the form goes away, so the
    /// report manager no longer calls back into a closing form, then marks the form as closing and
    /// disposes the exchange diagnostic window if one was ever created.
    /// </summary>
    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
      {
      report_manager.OnActionProgressChanged -= new ReportManager.OnActionProgressChangedEv(report_manager_OnActionProgressChanged);
      if (RequestManager.Client != null)
        {
        if (RequestManager.Client.Transport == null)
          {
          RequestManager.CloseSession(t_request_manager_req_holder_type.MAIN_FORM);
          }
        }
      fmClosing = true;
      if (ExchangeDiagnosticForm != null)
        {
        ExchangeDiagnosticForm.Dispose();
        }
      }
    #endregion

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
      {
      // Designer-style disposal: the components container is released only on an explicit Dispose,
      // not from a finalizer, and base.Dispose runs in both cases.
      if (disposing && (components != null))
        {
        components.Dispose();
        }
      base.Dispose(disposing);
      }

    private void MainForm_Shown(object sender, EventArgs e)
      {
      }

    #region запись настроек [PelleLin.MainForm]
    private void btWriteSettings_Click(object sender, EventArgs e)
      {
      // Every step below needs a live link; without one the handler only shows the "not available
      // without connection" message.
      if (RequestManager.Connection == t_ConnectionStat.Good)
        {
        // The steps up to MmErmLocationCheckAndFix move the values now on screen into the device
        // data, and they run before the access check. Focusing tcSettings comes first so that
        // tcSettings holds the focus when the old-style tab is read.
        btWriteSettings_SetCommonValues();
        tcSettings.Focus();
        if (tcSettings.SelectedTab == tpSettingsOld)
          {
          ReadActiveGroupSettings();
          }
        Device.BlockSettingsDict.UpdateData();
        MmErmLocationCheckAndFix();
        // Access levels of 3 and below may not write settings. The local updates above have
        // already run at this point, so only the device write is refused.
        if (Device.session_info.State <= 3)
          {
          MessageBox.Show("Недоступно с вашим уровнем доступа.");
          return;
          }

        string fieldTab, fieldName;
        // Validation runs on the committed values. The first out-of-range field found stops the
        // write, and its tab and name are used in the error box.
        IFieldControl invalidField = btWriteSettings_GetInvalidField(out fieldTab, out fieldName);
        if (invalidField != null)
          {
          string min = "";
          string max = "";
          // Only the decimal, float and up-down field types expose ValueMin and ValueMax. For any
          // other type, min and max stay empty strings.
          if (invalidField is FieldControlDec)
            {
            FieldControlDec fieldDec = (FieldControlDec)invalidField;
            min = fieldDec.ValueMin.ToString();
            max = fieldDec.ValueMax.ToString();
            }
          else if (invalidField is FieldControlFloat)
            {
            FieldControlFloat fieldFloat = (FieldControlFloat)invalidField;
            min = fieldFloat.ValueMin.ToString();
            max = fieldFloat.ValueMax.ToString();
            }
          else if (invalidField is FieldControlUDNum)
            {
            FieldControlUDNum fieldNum = (FieldControlUDNum)invalidField;
            min = fieldNum.ValueMin.ToString();
            max = fieldNum.ValueMax.ToString();
            }
          string msg = "Введенное значение для параметра ''" + fieldName + "'' находится вне допустимого диапазона.";
          msg += "\nВведенное значение: " + invalidField.GetValueStr() + ".";
          // The range line is added only when both limits are known. For example, a
          // FieldControlDec with ValueMin 0 and ValueMax 100 adds "from 0 to 100" to the message,
          // while other field types show only the entered value.
          if (min.Length > 0 && max.Length > 0)
            {
            msg += "\nДопустимый диапазон: от " + min + " до " + max + ".";
            }
          MessageBox.Show(msg, fieldTab + ": ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
          }

        string caption = "Внимание!";
        // The user is warned that the commissioning form on the device will be cleared first.
        // Answering No leaves the device untouched.
        if (MessageBox.Show("Перед записью настроек УПАСК КЕДР-2.0 бланк ввода в работу будет очищен, продолжить?", caption, MessageBoxButtons.YesNo) == DialogResult.Yes)
          {
          // The launcher is stopped and emptied so that no earlier queued action runs between the
          // two below. The info clear is queued before the settings set, so the device form is
          // cleared before the new settings arrive.
          RequestManager.Launcher.Stop();
          RequestManager.Launcher.Clear();
          RequestManager.Launcher.AddAction(
            RequestManager,
            t_req_worker_handler_type.DEV_INFO_CLEAR,
            new object[] { false }, null, null);
          RequestManager.Launcher.AddAction(
            RequestManager,
            t_req_worker_handler_type.DEV_SETTINGS_SET,
            new object[0], null, null);
          RequestManager.Launcher.Start();
          }
        }
      else
        {
        MessageBox.Show("Недоступно без подключения к устройству.");
        }
      }

    /// <summary>
    /// Calls Write on each value field of the first advanced-settings panel. Group fields are
    /// walked recursively, so values nested at any depth are written too.
    /// </summary>
    private void btWriteSettings_SetCommonValues()
      {
      void WriteFields(ObservableList<IFieldControl> fields)
        {
        foreach (IFieldControl field in fields)
          {
          // A group holds its own Fields list, so it recurses instead of calling Write. Fields
          // that are neither groups nor IFieldControlValue are skipped.
          if (field is CommClassLib.Controls.FieldControl.FieldControlGrp)
            {
            WriteFields((field as CommClassLib.Controls.FieldControl.FieldControlGrp).Fields);
            }
          else if (field is IFieldControlValue)
            {
            field.Write();
            }
          }
        }
      WriteFields(this.ctlSettingsAdv.Panels[0].Fields);
      }

    /// <summary>
    /// Finds the first invalid field. The simple settings panel is checked first, then each
    /// advanced panel in dictionary order. Returns null with empty tab and name when everything is
    /// valid.
    /// </summary>
    private IFieldControl btWriteSettings_GetInvalidField(out string fTab, out string fName)
      {
      // An invalid field on the simple panel wins, and its tab caption is the fixed settings-form
      // title.
      IFieldControl field = pnlSettingsSimple.GetInvalidField();
      if (field != null)
        {
        fTab = "Бланк уставок";
        }
      else
        {
        fTab = "";
        foreach (KeyValuePair<byte, FieldsPanel> panel in this.ctlSettingsAdv.Panels)
          {
          byte addr = panel.Key;
          field = panel.Value.GetInvalidField();
          if (field != null)
            {
            // Address 0 is the panel of common settings and is captioned "Общие". Any other
            // address is turned into text by DevUtils.Addr2String.
            if (addr > 0)
              {
              fTab = DevUtils.Addr2String(addr);
              }
            else
              {
              fTab = "Общие";
              }
            break;
            }
          }
        }

      if (field == null)
        {
        fName = "";
        }
      else
        {
        fName = field.Text.TrimStart(' ');
        }

      // For an array field the first invalid element replaces it, so its own range is reported.
      // For example, an array "Channels" with a bad item "2" gives the name "Channels -> 2".
      if (field is IFieldControlArray)
        {
        foreach (IFieldControl item in ((IFieldControlArray)field).Fields)
          {
          if (!item.Source.IsValid())
            {
            field = item;
            fName += " -> " + item.Text.TrimStart(' ');
            break;
            }
          }
        }
      return field;
      }

    private void btRead101Settings_Click(object sender, EventArgs e)
      {
      SendReqToRead101SettingsFromDev();
      }
    #endregion

    //____________________-ОТКРЫТИЯ ФОРМ И ОБМЕН ДАННЫМИ_________________
    private void подключитьсяToolStripMenuItem_Click(object sender, EventArgs e)
      {
      ConnectDevice();
      }

    private void обновитьСостояниеToolStripMenuItem_Click(object sender, EventArgs e)
      {

      RequestManager.OnStartContextRead(t_request_manager_req_holder_type.MAIN_FORM);
      }

    private void подключитьсяToolStripMenuItem_Click(object sender, LinkLabelLinkClickedEventArgs e)
      {
      ConnectDevice();
      }

    /// <summary>
    /// Acts as a toggle based on RequestManager.LinkStatus. With a link in busy, ready or success
    /// state it tears the link down. In none or error state it opens the registration form to start
    /// a connection.
    /// </summary>
    void ConnectDevice()
      {
      CommClassLib.Utils.t_status ls = RequestManager.LinkStatus;
      switch (ls)
        {
        case CommClassLib.Utils.t_status.status_busy:
        case CommClassLib.Utils.t_status.status_ready:
        case CommClassLib.Utils.t_status.status_success:
          // Running scripts are broken until the script stack is empty, and pending requests are
          // cancelled until the manager leaves processing mode, so the teardown script below
          // starts from an idle state.
          while (ScriptMachine.Stack.Count > 0)
            {
            ScriptMachine.Break();
            }
          while(RequestManager.Mode == RequestManager_t.t_mode.processing)
            {
            RequestManager.CancelAction();
            }
          // Teardown is queued as a script rather than done inline: a wait, closing the session,
          // another wait, then deinitialising the request manager, each step running after the
          // previous one.
          ScriptMachine.Queue(CommClassLib.RequestManager.CommScripts.Wait(1000));
          ScriptMachine.Queue(CommClassLib.RequestManager.CommScripts.CloseSession());
          ScriptMachine.Queue(CommClassLib.RequestManager.CommScripts.Wait(1000));
          ScriptMachine.Queue(CommClassLib.RequestManager.CommScripts.RequestManagerDeinit());
          break;
        case CommClassLib.Utils.t_status.status_none:
        case CommClassLib.Utils.t_status.status_error:
          // ShowForm gets this form as owner and a key built from the start designation, the
          // "RegForm" name and its type.
          view_manager.ShowForm(this,
            new ViewManFormKeyInfo(t_view_man_form_designation.view_man_form_types_start, "RegForm", typeof(RegForm)), true);
          break;
        }
      }

    private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
      //Open Events Tab
      this.tabControl1.SelectTab(this.tpEvents);
      }

    private void btExportImport_Click(object sender, EventArgs e)
      {
      this.tcSettings.Focus();
      SettingsSave();
      }

    private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
      this.tabControl1.SelectTab(this.tabP_BlockStateShow);
      ReadActiveGroupSettings();
      SettingsLoad();
      }


    private void linkLabel10_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
      tabControl1.SelectTab(tabP_BlockStateShow);
      }

    private void linkLabel12_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
      tabControl1.SelectTab(tabP_StateAdvanced);
      }


    //____________________-ЭКРАН_______________________
    private void linkLabel9_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
      //open Events
      tabControl1.SelectTab(tpEvents);
      }

    private void linkLabel8_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
      //open Blank
      tabControl1.SelectTab(tpBlank);
      }

    private void linkLabel7_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
      //Connect
      ConnectDevice();
      }

    private void linkLabel6_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
      //Exit
      Close();
      }

    private void linkLabel17_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
      //Save All Data
      fmSaveAllData fm = new fmSaveAllData();
      fm.ShowDialog();
      fm.Dispose();
      }

    private void linkLabel20_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
      //open Testing
      tabControl1.SelectTab(tabP_Testing);
      }

    private void оПрограммеToolStripMenuItem2_Click(object sender, EventArgs e)
      {
      AboutCedar20 f = new AboutCedar20();
      f.ShowDialog();
      }

    private void посетитьСайтToolStripMenuItem_Click(object sender, EventArgs e)
      {
        System.Diagnostics.Process.Start("http://www.vendor.example/");
      }

    private void скачатьПоследнююВерсиюПрограммыToolStripMenuItem_Click(object sender, EventArgs e)
      {
      System.Diagnostics.Process.Start("http://www.vendor.example/progs/#title_8");
      }

    #region play_with_buttons
    /// <summary>
    /// Test entry point: it switches to no-auth mode on a fixed socket port, starts the link
    /// launcher and asks for cabinet data. SetFormView treats no_auth with a port above zero as the
    /// online layout.
    /// </summary>
    private void button2_Click(object sender, EventArgs e) // testing
      {
      no_auth = true;
      socket_port_num = 44444;
      InitLinkLauncherConnection();
      NeedCabinetData = true;
      }

    private void button3_Click(object sender, EventArgs e)
      {
        string s_1 = "Прием прием";

        // Each char is cast straight to a byte, one byte per character, and the array is sent raw
        // through the client transport. A connected client with a transport is assumed here.
        byte[] buff = new byte[s_1.Length];
        char[] s_char = s_1.ToCharArray();
        for (int i = 0; i < s_1.Length; i++)
          {
          buff[i] = (byte)s_char[i];
          }


        RequestManager.Client.Transport.put_tx_arr(buff);
      }
    #endregion


    #region Client view (PelleLin.MainForm)
    //________________ПРОГРАММА. ВИД фОРМЫ ЗАВИСИТ ОТ ПОДКЛЮЧЕНИЯ________________
    public void SetFormView()
      {
      // In no-auth mode a socket port above zero still gives the online layout. Port 0 means
      // offline use, so the connect item and the blank, requests and advanced state tabs are
      // removed.
      if (no_auth)
        {
        if (socket_port_num > 0)
          {
          подключитьсяToolStripMenuItem.Visible = true;
          SetSquirrelTabOnline();
          return;
          }

        подключитьсяToolStripMenuItem.Visible = false;
        tabControl1.TabPages.Remove(tabP_Blank);
        tabControl1.TabPages.Remove(tabP_Requests);
        tabControl1.TabPages.Remove(tabP_StateAdvanced);
        SetSquirrelTabOfflineNoAuth();
        return;
        }


      //Авторизация будет 
      подключитьсяToolStripMenuItem.Visible = true;
      // Without no_auth the online layout is always used, and authorisation happens later over the
      // link.
      SetSquirrelTabOnline();
      }
    #endregion



    #region Connection and data actions

    private void button6_Click(object sender, EventArgs e)
      {
      ReadLog();
      }

    #region работа с расширенным состоянием

    private void Button13_Click(object sender, EventArgs e)
      {
      SentReqToGetStateAdvanced();
      }

    /// <summary>
    /// The checkbox starts and stops tm_state_update, so periodic state polling runs only while it
    /// is checked.
    /// </summary>
    private void CbStatesUpdate_CheckedChanged(object sender, EventArgs e)
      {
      if (((CheckBox)sender).Checked)
        {
        tm_state_update.Start();
        }
      else
        {
        tm_state_update.Stop();
        }
      }

    #endregion


    private void Button15_Click(object sender, EventArgs e)
      {
      ReadSchFromDevice();
      }

    private void Button16_Click(object sender, EventArgs e)
      {
      // Both the current and the last write-process state are reset to no_compare before the write
      // starts. timer_for_write_sch is started after WriteSchToDevice so it follows the write from
      // that fresh state.
      write_process = MainForm.WriteSchOnDeviceProcess.no_compare;
      write_process_last = MainForm.WriteSchOnDeviceProcess.no_compare;
      WriteSchToDevice();
      timer_for_write_sch.Start();
      }

    private void BtLoad_Click(object sender, EventArgs e)
      {
      LoadFromFile();
      }

    private void Button14_Click(object sender, EventArgs e)
      {
      SaveToFile();
     
      }


    #region выгрузить/загрузить пределы настроек (устарело)
    private void Button17_Click(object sender, EventArgs e)
      {
      settingsLimitsManager.SaveLimits();
      }

    private void Button18_Click(object sender, EventArgs e)
      {
      settingsLimitsManager.LoadLimits();
      }
    #endregion


    #endregion

    private void ToolStripStatusLabel1_Click(object sender, EventArgs e)
      {
      // Abort action from the status bar: the current request is cancelled, the script machine is
      // broken, and the tab control is unlocked so the user can navigate again.
      RequestManager.CancelAction();
      ScriptMachine.Break();
      UnlockTabControl(true);
      }

    private void BtLogsFromDev_Click(object sender, EventArgs e)
      {
      GetLogsFromDev();
      }

    private void Button17_Click_1(object sender, EventArgs e)
      {
      ClearLogList();
      }

    private void Button19_Click(object sender, EventArgs e)
      {
      settingsLimitsManager.SaveLimits();
      }

    private void Button20_Click(object sender, EventArgs e)
      {
      settingsLimitsManager.LoadLimits();
      }

    private void Button21_Click(object sender, EventArgs e)
      {
      settingsLimitsManager.GetMin(Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE);
      }

    private void РедакторПредельныхЗначенийНастроекToolStripMenuItem_Click(object sender, EventArgs e)
      {
      FmLimitsEditor = new fmLimitsEditor();
      FmLimitsEditor.ShowDialog();
      }

    #region button2_Click (PelleLin.MainForm) - Logs save

    /// <summary>
    /// Saves two logs in turn, each through its own save dialog: first the transport log, then the
    /// client log. Cancelling one dialog does not skip the other.
    /// </summary>
    private void button2_Click_1(object sender, EventArgs e)
      {
      using (SaveFileDialog saveFileDialog1 = new SaveFileDialog())
        {
        saveFileDialog1.Title = "req_manager.Client.transport.Log";
        saveFileDialog1.DefaultExt = "log1";
        saveFileDialog1.Filter = "req_manager.Client.transport.Log (.log1)|*.log1";
        saveFileDialog1.InitialDirectory =
          Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        if (saveFileDialog1.ShowDialog() == DialogResult.OK)
          {
          string file = saveFileDialog1.FileName;
          try
            {
            // Any exception while writing, including an invalid path or a missing
            // RequestManager.Client, ends in the same error message box. The using block closes
            // the file even when a write fails.
            using (StreamWriter sw = new StreamWriter(file))
              {
              foreach (string s in RequestManager.Client.Transport.Log.GetStrings())
                {
                sw.WriteLine(s);
                }
              }
            }
          catch (Exception)
            {
            MessageBox.Show("Ошибка записи в файл");
            }
          }
        }

      using (SaveFileDialog saveFileDialog1 = new SaveFileDialog())
        {
        saveFileDialog1.Title = "req_manager.Client.Log";
        saveFileDialog1.DefaultExt = "log2";
        saveFileDialog1.Filter = "req_manager.Client.Log (.log2)|*.log2";
        saveFileDialog1.InitialDirectory =
          Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        if (saveFileDialog1.ShowDialog() == DialogResult.OK)
          {
          string file = saveFileDialog1.FileName;
          try
            {
            using (StreamWriter sw = new StreamWriter(file))
              {
              foreach (string s in RequestManager.Client.Log.GetStrings())
                {
                sw.WriteLine(s);
                }
              }
            }
          catch (Exception)
            {
            MessageBox.Show("Ошибка записи в файл");
            }
          }
        }
      }
    #endregion


    private void LoginInfoWrited(t_request_manager_req_holder_type tp)
      {
      }

    /// <summary>
    /// Shows or hides tabs from the session access level in Device.session_info.State. The switch
    /// removes tabs for the lower levels, and the threshold checks after it add or remove tabs.
    /// </summary>
    private void MainForm_TabsAndControlsShowHide()
      {
      // A state of 255 leaves every tab as it is.
      if (Device.session_info.State == 255)
        {
        return;
        }

      // Read-only and write-switches sessions lose both the log and firmware tabs. The admin and
      // staff levels remove nothing, and any other value removes only the log tab.
      switch ((cntxt_session_state_t)Device.session_info.State)
        {
        case cntxt_session_state_t.t_LINK_SESSION_READONLY:
          if (tabControl1.TabPages.Contains(tabLog))
            {
            tabControl1.TabPages.Remove(tabLog);
            }
          if (tabControl1.TabPages.Contains(tpFW))
            {
            tabControl1.TabPages.Remove(tpFW);
            }
          break;
        case cntxt_session_state_t.t_LINK_SESSION_WRITE_SWITCHES:
          if (tabControl1.TabPages.Contains(tabLog))
            {
            tabControl1.TabPages.Remove(tabLog);
            }
          if (tabControl1.TabPages.Contains(tpFW))
            {
            tabControl1.TabPages.Remove(tpFW);
            }
          break;
        case cntxt_session_state_t.t_LINK_SESSION_ADMIN:
          break;
        case cntxt_session_state_t.t_LINK_SESSION_STAFF:
          break;
        default:
          if (tabControl1.TabPages.Contains(tabLog))
            {
            tabControl1.TabPages.Remove(tabLog);
            }
          break;
        }

      // The advanced state tab, removed by a start without a device, comes back after the block
      // states tab from state 2 upward.
      if (Device.session_info.State >= (byte)cntxt_session_state_t.t_LINK_SESSION_READONLY
          && !tabControl1.TabPages.Contains(tabP_StateAdvanced))
        {
        tabControl1.TabPages.Insert(tabControl1.TabPages.IndexOf(tabP_BlockStateShow) + 1, tabP_StateAdvanced);
        }

      // The requests tab is placed right after tpBlank when it is added, so its position stays the
      // same however often the level changes. Below read-only it is removed.
      if (Device.session_info.State >= (byte)cntxt_session_state_t.t_LINK_SESSION_READONLY)
        {
        if (!tabControl1.TabPages.Contains(tabP_Requests))
          {
          int index = tabControl1.TabPages.IndexOf(tpBlank) + 1;
          tabControl1.TabPages.Insert(index, tabP_Requests);
          }
        }
      else
        {
        if (tabControl1.TabPages.Contains(tabP_Requests))
          {
          tabControl1.TabPages.Remove(tabP_Requests);
          }
        }

      // From the write-switches level upward the testing tab is appended at the end. For example,
      // at level 2 (read-only) it is removed while the requests and advanced-state tabs are
      // present.
      if (Device.session_info.State >= (byte)cntxt_session_state_t.t_LINK_SESSION_WRITE_SWITCHES)
        {
        if (!tabControl1.TabPages.Contains(tabP_Testing))
          {
          tabControl1.TabPages.Add(tabP_Testing);
          }
        }
      else
        {
        if (tabControl1.TabPages.Contains(tabP_Testing))
          {
          tabControl1.TabPages.Remove(tabP_Testing);
          }
        }

      // The firmware tab, removed in states 2 and 3 above, comes back at the end from state 4 upward.
      if (Device.session_info.State >= (byte)cntxt_session_state_t.t_LINK_SESSION_READWRITE
          && !tabControl1.TabPages.Contains(tpFW))
        {
        tabControl1.TabPages.Add(tpFW);
        }
      }

    private void button3_Click_1(object sender, EventArgs e)
      {
      HardwareInfoReadRequest();
      }

    private void button4_Click(object sender, EventArgs e)
      {
      HardwareInfoWriteRequest();
      }


    #region settings load button (PelleLin.MainForm)
    private void btLoadSettings_Click(object sender, EventArgs e)
      {
      SettingsLoad();
      }
    #endregion


    private void btShowActualBlanc_Click(object sender, EventArgs e)
      {
      fmActualBlank f = new fmActualBlank();
      f.ShowDialog();
      f.Dispose();
      }

    private void btReadHWRP_Click(object sender, EventArgs e)
      {
      if (RequestManager.Connection == t_ConnectionStat.Good)
        {
        // The launcher is stopped but not cleared, unlike the write handler below, before the
        // hardware read is queued and the launcher restarted.
        RequestManager.Launcher.Stop();
        RequestManager.Launcher.AddAction(
          RequestManager,
          t_req_worker_handler_type.DEV_HWRP_READ,
          new object[0], null, null);
        RequestManager.Launcher.Start();
        }
      else
        {
        MessageBox.Show("Недоступно без подключения к устройству.");
        }
      }

    private void btWriteHWRP_Click(object sender, EventArgs e)
      {
      if (RequestManager.Connection == t_ConnectionStat.Good)
        {
        // The active group's values on screen are taken in first. The queue is then emptied so
        // that only a hardware read followed by a hardware write run, in that order.
        ReadActiveGroupHWRP();
        RequestManager.Launcher.Stop();
        RequestManager.Launcher.Clear();
        RequestManager.Launcher.AddAction(
          RequestManager,
          t_req_worker_handler_type.DEV_HWRP_READ,
          new object[0], null, null);
        RequestManager.Launcher.AddAction(
          RequestManager,
          t_req_worker_handler_type.DEV_HWRP_WRITE,
          new object[0], null, null);
        RequestManager.Launcher.Start();
        }
      else
        {
        MessageBox.Show("Недоступно без подключения к устройству.");
        }
      }

    #region "Context exchange show" (PelleLin)

    private void btn_context_showfull_Click(object sender, EventArgs e)
      {
      // A form whose window was closed reports Created as false, so it is replaced by a new
      // instance. A live one is activated and shown, and a first click creates the form.
      if (ExchangeDiagnosticForm != null)
        {
        if (ExchangeDiagnosticForm.Created)
          {
          ExchangeDiagnosticForm.Activate();
          ExchangeDiagnosticForm.Show();
          }
        else
          {
          ExchangeDiagnosticForm = new ExchangeDiagnosticForm();
          ExchangeDiagnosticForm.Activate();
          ExchangeDiagnosticForm.Show();
          }
        return;
        }
      ExchangeDiagnosticForm = new ExchangeDiagnosticForm();
      ExchangeDiagnosticForm.Show();
      }
    #endregion

    #region "Использование" (frmComparator)
    private void lblCompareFiles_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
      using (frmComparator f = new frmComparator())
        {
        f.ShowDialog(this);
        }
      }
    #endregion

    #region интерфейс - поиск и сборка

    /// <summary>
    /// After the configurator closes with OK, every address of each active block group is marked
    /// for refresh and the matching views are rebuilt. Groups that are null are skipped, but the
    /// parameterless update calls still run.
    /// </summary>
    private void lblSpecConfig_OnClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
      using (frmConfigurator f = new frmConfigurator())
        {
        if (f.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
          {
          //Настройки
          if (activeBlockGroup_settings != null)
            {
            BlocksGroup bg = activeBlockGroup_settings;
            // NeedRefresh takes the position in GetAddrLst rather than the address itself, so
            // every index from 0 to Count - 1 is flagged.
            for (int i = 0; i < bg.GetAddrLst().Count; i++)
              {
              bg.NeedRefresh(i, true);
              }

            UpdateDevSettings(bg);
            }
          UpdateDevSettings();

          //Дополнительные параметры
          if (activeBlockGroup_advState != null)
            {
            BlocksGroup bg = activeBlockGroup_advState;
            for (int i = 0; i < bg.GetAddrLst().Count; i++)
              {
              bg.NeedRefresh(i, true);
              }
            }
          UpdateDevAdvancedState();

          //РП/НК
          if (activeBlockGroup_hwrp != null)
            {
            BlocksGroup bg = activeBlockGroup_hwrp;
            for (int i = 0; i < bg.GetAddrLst().Count; i++)
              {
              bg.NeedRefresh(i, true);
              }
            UpdateDevHWRP(bg);
            }
          UpdateDevHWRP();
          }
        }
      }

    #endregion


    #region реконнект (PelleLin.MainForm)
    private void btnReconnect_Click(object sender, EventArgs e)
      {
      // Toggles automatic reconnection on the request manager and switches the button image so it
      // shows the new state.
      RequestManager.Autoconnection = !RequestManager.Autoconnection;
      if (RequestManager.Autoconnection)
        {
        btnReconnect.Image = Resources.checkOn;
        }
      else
        {
        btnReconnect.Image = Resources.checkOff;
        }
      }
    #endregion



    #region правая кнопка мыши [PelleLin.MainForm]
    private void lvLogsFromDev_MouseClick(
      object sender,
      MouseEventArgs
      e)
      {
      // A right click copies the selected log rows to the clipboard, one line per row with columns
      // 0 and 3 joined by two spaces.
      if (e.Button == MouseButtons.Right)
        {
        string str = "";
        foreach (ListViewItem v in lvLogsFromDev.SelectedItems)
          {
          str += v.SubItems[0].Text + "  " + v.SubItems[3].Text + Environment.NewLine;
          }
        // NUL characters in the device text are stripped before copying. The clipboard is set only
        // when text remains, because Clipboard.SetText throws on an empty string.
        str = str.Replace("\0", "");
        if (str.Length > 0)
          {
          Clipboard.SetText(str);
          }
        }
      }
    #endregion


    #region скрытый режим c2k_CUREM [PelleLin.MainForm] 
    private void dbgLbl_DoubleClick(object sender, EventArgs e)
      {
      // A double click on this label turns on the shared developer mode flag in CommonUtils and
      // docks the status strip at the bottom of the form.
      CommClassLib.Utils.CommonUtils.DevModeIsOn = true;
      statusStrip1.Dock = DockStyle.Bottom;
      }
    #endregion
    }

  #endregion
  }
