/*
 * Works out which test kinds fit the blocks in the network specification, and keeps the
 * TestingMode flag in step with the on-test state bits the blocks report. The test-mode button
 * turns testing on or off by queuing scripts, but only after a check that the blocks' firmware
 * versions agree. Each path starts from RequestManager.GetAddrListFromNwrkSpec, narrows the
 * addresses by block type, and ends in the TestingMode setter. The setter raises
 * TestingModeChanged, and Controls_TestingModeChanged mirrors that onto the button, the test group
 * boxes and the test panel. The remaining helpers stack and switch the collapsible test boxes,
 * fill log list boxes, parse typed setting input, name blocks and fill address combo boxes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using CommClassLib;
using CommClassLib.RequestManager;
using CommClassLib.Device;
using CommClassLib.Scripts;
using CommClassLib.Reflection;
using CommClassLib.UserControls;
using CommClassLib.ViewManager;
using CommClassLib.Utils;


namespace PelleLin
{
  public partial class MainForm : Form
  {
    /// <summary>
    /// Определить список типов тестов для сетевой конфигурации
    /// </summary>
    List<TestTypesEnum> DefineTypesOfCheck()
    {
      // Each test type is added at most once, because every Add is guarded by Contains, so the
      // order is first-seen across addresses. Example: an ERM address then a CCM address gives
      // OUTPUT_RELAY_PA_CHECK, SCH_CHECK, DISCREET_INPUTS_CHECK, RELAY_CHECK. An empty address
      // list returns an empty list.
      var retValues = new List<TestTypesEnum>();
      foreach (var addr in RequestManager.GetAddrListFromNwrkSpec())
      {
        // The subtype is read for every address, but only the RXTX and COMMON branches use it.
        var subDevType = Device_t.GetDeviceSubTypeFromDevAdd(addr);
        // Block types with no case here add nothing to the result.
        switch (Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr))
        {
          case (byte)t_cbnt_ntwrk_dev_type.ERM: //МИР
            {
              if (!retValues.Contains(TestTypesEnum.OUTPUT_RELAY_PA_CHECK))
                retValues.Add(TestTypesEnum.OUTPUT_RELAY_PA_CHECK);
              if (!retValues.Contains(TestTypesEnum.SCH_CHECK))
                retValues.Add(TestTypesEnum.SCH_CHECK);
              break;
            }
          case (byte)t_cbnt_ntwrk_dev_type.MM:
            {
              if (!retValues.Contains(TestTypesEnum.SCH_CHECK))
                retValues.Add(TestTypesEnum.SCH_CHECK);
              break;
            }
          case (byte)t_cbnt_ntwrk_dev_type.RXTX:
            {
              switch (subDevType)
              {
                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL: //СФС
                  {
                    // If the address has no entry in the actual settings, no receive or transmit
                    // test is added for it, though CMD_START is still added below.
                    var blocksOverridenSettings = Device_t.Instance.GetActualSettings();
                    if (blocksOverridenSettings.ContainsKey(addr))
                    {
                      var blockSettings = blocksOverridenSettings[addr];
                      // Identifies the RX_TX_MODE_KEY field; the two -1 arguments are passed as
                      // they stand.
                      var prm = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY, -1, -1);

                      // Only the success flag and the enum string are used; fieldvalue itself is
                      // not read.
                      var res = blockSettings.GetSettingsField(prm, out object fieldvalue);
                      string fieldStrVal = blockSettings.GetStringForEnum(prm);
                      if (res)
                      {
                        // A mode string of "ПРМ" selects the HF receive test and "ПРД" selects the
                        // transmit test. A failed read, or any other text, adds neither.
                        if (fieldStrVal == "ПРМ" || fieldStrVal == "ПРД/ПРМ")
                        {
                          if (!retValues.Contains(TestTypesEnum.RECEIVE_CF_PA_RXTXHF))
                            retValues.Add(TestTypesEnum.RECEIVE_CF_PA_RXTXHF);
                        }
                        else if (fieldStrVal == "ПРД" || fieldStrVal == "ПРД/ПРМ")
                        {
                          if (!retValues.Contains(TestTypesEnum.TRANSMIT_CF_PA))
                            retValues.Add(TestTypesEnum.TRANSMIT_CF_PA);
                        }
                      }
                    }
                    break;
                  }
                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL://ЦКС/ЦКУ
                  {
                    if (!retValues.Contains(TestTypesEnum.RECEIVE_CF_PA_RXTXDGTL))
                      retValues.Add(TestTypesEnum.RECEIVE_CF_PA_RXTXDGTL);
                    break;
                  }
              }
              // Reached for every RXTX address whatever its subtype, so any RXTX block enables the
              // command-start test.
              if (!retValues.Contains(TestTypesEnum.CMD_START))
                retValues.Add(TestTypesEnum.CMD_START);
              break;
            }
          // Only the INPUT and OUTPUT subtypes contribute; other COMMON subtypes add nothing.
          case (byte)t_cbnt_ntwrk_dev_type.COMMON://Телемеханика
            {
              switch (subDevType)
              {
                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT://ВХ
                  {
                    if (!retValues.Contains(TestTypesEnum.DISCREET_INPUTS_CHECK))
                      retValues.Add(TestTypesEnum.DISCREET_INPUTS_CHECK);
                    break;
                  }
                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT://ВЫХ
                  {
                    if (!retValues.Contains(TestTypesEnum.OUTPUT_RELAY_PA_CHECK))
                      retValues.Add(TestTypesEnum.OUTPUT_RELAY_PA_CHECK);
                    if (!retValues.Contains(TestTypesEnum.SCH_CHECK))
                      retValues.Add(TestTypesEnum.SCH_CHECK);
                    break;
                  }
              }
              break;
            }
          case (byte)t_cbnt_ntwrk_dev_type.CCM://ЦКК
            {
              if (!retValues.Contains(TestTypesEnum.DISCREET_INPUTS_CHECK))
                retValues.Add(TestTypesEnum.DISCREET_INPUTS_CHECK);
              if (!retValues.Contains(TestTypesEnum.OUTPUT_RELAY_PA_CHECK))
                retValues.Add(TestTypesEnum.OUTPUT_RELAY_PA_CHECK);
              if (!retValues.Contains(TestTypesEnum.SCH_CHECK))
                retValues.Add(TestTypesEnum.SCH_CHECK);
              if (!retValues.Contains(TestTypesEnum.RELAY_CHECK))
                retValues.Add(TestTypesEnum.RELAY_CHECK);
              break;
            }
        }
      }
      return retValues;
    }
    /// <summary>
    /// The handlers are attached before the first refill so that an initial state change reaches
    /// the UI. The setter fires only on a change, though, so if the device reports the current
    /// value no event is raised here.
    /// </summary>
    void InitCedar2Testing()
    {
      btnTestMode.Click += new EventHandler(btnTestMode_Click);
      ScriptMachine.ExecutableScriptFinished += new ValueEventHandler<Script>(btnTestMode_Refill);
      TestingModeChanged += new ChangedEventHandler<bool>(Controls_TestingModeChanged);
      btnTestMode_Refill();
    }

    public bool TestingMode
    {
      get
      {
        return _TestingMode;
      }
      set
      {
        // Assigning the value it already holds is a no-op and raises no event.
        bool tmp = _TestingMode;
        {
          bool old = tmp;
          bool @new = value;
          if (old != @new)
          {
            _TestingMode = value;
            // The field is updated before the event fires, so handlers that read TestingMode see
            // the new value.
            OnTestingModeChanged(old, @new);
          }
        }
      }
    }
    public event ChangedEventHandler<bool> TestingModeChanged;
    /// <summary>
    /// Runs on whatever thread assigned TestingMode; the UI handler does its own marshaling.
    /// </summary>
    protected void OnTestingModeChanged(bool o, bool n)
    {
      var a = new ChangedEventArgs<bool>(o, n);
      TestingModeChanged?.Invoke(this, a);
    }

    void btnTestMode_Refill()
    {
      // The list is filtered in place to ERM, RXTX, CCM and COMMON OUTPUT addresses. Cases that
      // keep an address use continue; everything else falls through to RemoveAt.
      var addrs = RequestManager.GetAddrListFromNwrkSpec();

      for (int i = 0; i < addrs.Count; i++)
      {
        var _addr = addrs[i];
        var _type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
        var _subtype = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
        switch (_type)
        {
          case t_cbnt_ntwrk_dev_type.ERM: //МИР
            {
              continue;
            }
          case t_cbnt_ntwrk_dev_type.RXTX:
            {
              continue;
            }
          case t_cbnt_ntwrk_dev_type.CCM:
            {
              continue;
            }
          case t_cbnt_ntwrk_dev_type.COMMON: //Телемеханика
            {
              if (_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT)//ВЫХ
              {
                continue;
              }
              break;
            }
        }
        addrs.RemoveAt(i);
        // Stepping i back after RemoveAt re-examines the element that shifted into slot i.
        // Example: [MM, ERM]: i=0 removes MM, i goes to -1 and then 0, and the ERM address is
        // checked and kept.
        i--;
      }

      // Testing counts as on if any kept block has its on-test bit set; the loop stops at the
      // first such block. With no kept blocks the result is false.
      bool res = false;
      foreach (var _addr in addrs)
      {
        // The mask is built from the bit position; a position of 3 would give 0x0008.
        res = (Device.GetDevState(_addr) & ((ushort)(1 << (int)t_DevStateBits.DEV_ON_TEST_BIT))) != 0;
        if (res)
          break;
      }
      TestingMode = res;
    }
    void btnTestMode_Refill(object sender, ValueEventArgs<Script> e)
    {
      // Only finished scripts whose Signature equals 6 trigger a re-read of the mode; all others
      // are ignored.
      if (e.Value.Signature == 6)
      {
        //BEGIN - обновление режима тестирования
        btnTestMode_Refill();
        //END - обновление режима тестирования

      }
    }
    void btnTestMode_Click(object sender, EventArgs e)
    {
      // Confirmation is asked only when turning testing on. Answering No unchecks the button and
      // aborts before any version check; turning off skips the dialog.
      if (!TestingMode)
      {
        if (MessageBox.Show("В режиме тестирования возможны изменения во внешних цепях и цепях сигнализации (в том числе пуск команд и их отработка). Убедитесь, что внешние цепи разобраны и не возникнет ложных срабатываний.\nВы уверены, что хотите включить режим тестирования?",
          "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
        {
          btnTestMode.Checked = false;
          return;
        }
      }

      // Same address filter as btnTestMode_Refill, so the version check covers exactly the blocks
      // whose state decides TestingMode.
      var addrs = RequestManager.GetAddrListFromNwrkSpec();

      for (int i = 0; i < addrs.Count; i++)
      {
        var _addr = addrs[i];
        var _type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
        var _subtype = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
        switch (_type)
        {
          case t_cbnt_ntwrk_dev_type.ERM: //МИР
            {
              continue;
            }
          case t_cbnt_ntwrk_dev_type.RXTX:
            {
              continue;
            }
          case t_cbnt_ntwrk_dev_type.CCM:
            {
              continue;
            }
          case t_cbnt_ntwrk_dev_type.COMMON: //Телемеханика
            {
              if (_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT)//ВЫХ
              {
                continue;
              }
              break;
            }
        }
        addrs.RemoveAt(i);
        i--;
      }

      // true means every known firmware is at or above the threshold, so the toggle is sent to the
      // device. false means all known firmware is below it, and only the UI state changes. null
      // means mixed versions, or no block with known firmware, and leads to the error branch.
      bool? chkRes = btnTestMode_Click_CheckVer(addrs.ToArray());
      if (chkRes == true)
      {
        var onOff = !TestingMode;
        // If the break dialog is declined, no scripts are queued and the refill puts the UI back
        // to the state the device reports. Otherwise the toggle is followed by a device-state
        // read.
        if (ScriptMachine.ShowBreakDialog())
        {
          ScriptMachine.Queue(CommScripts.TestMode(onOff));
          ScriptMachine.Queue(CommScripts.ReadDevStates());
        }
        else
          btnTestMode_Refill();
      }
      else if (chkRes == false)
      {
        // Copies the button's current Checked value into TestingMode without sending anything to
        // the device.
        TestingMode = btnTestMode.Checked;
      }
      else
      {
        MessageBox.Show("Тестирование невозможно: в аппарате присутствуют блоки с прошивкой как старше, так и младше версии v2.10.38. Обновите прошивку блоков до версии v2.10.38 или новее.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        // Сброс кнопки
        btnTestMode.Checked = false;
        // Forcing the flag off raises TestingModeChanged only if it was on, which then disables
        // the test boxes and panel.
        TestingMode = false;
      }
    }
    /// <summary>
    /// Sets the expected side from the first block with known firmware, then returns null at the
    /// first block on the other side. Examples: [new, new] gives true, [old, old] gives false,
    /// [new, old] gives null. An empty array, or no firmware info at all, also gives null.
    /// </summary>
    bool? btnTestMode_Click_CheckVer(byte[] addrs)
    {
      bool? retValue = null;
      for(int i = 0; i < addrs.Length; i++)
      {
        // A missing key leaves fw at its default, so the null check skips both unknown and
        // unreported blocks.
        Device.BlocksFirmwareDict.TryGetValue(addrs[i], out var fw);
        if (fw == null)
        {
          continue;
        }
        //Блок поддерживает ответ с прошивкой - проверяем версию
        var ver = fw.FwVer;
        if (retValue == null)
        {
          // Compares the 64-bit FwVer against the fixed threshold constant; a version equal to it
          // counts as meeting it.
          retValue = ver >= 0x0002000A00260000;
        }
        else if (retValue != (ver >= 0x0002000A00260000))
        {
          retValue = null;
          break;
        }
      }
      return retValue;
    }
    /// <summary>
    /// Only SCH_CHECK, CMD_START and RELAY_CHECK produce a box. Every other test type returns null,
    /// so callers must handle null.
    /// </summary>
    DropOutGroupRadioBox GetDropOutGroupRadioBox(TestTypesEnum testType, int width)
    {
      DropOutGroupRadioBox retValue = null;
      switch (testType)
      {
        case TestTypesEnum.SCH_CHECK:
          {
            // A new CtlTest is built on each call; Mod selects its behaviour, and anchoring on all
            // four sides lets it stretch with the panel it is placed in.
            var ctlTest = new CtlTest();
            ctlTest.Mod = CtlTestMods.SendCmd;
            ctlTest.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            retValue = new dorgbTestSchCheck("Имитация отработки команд (ПРМ)", width, ctlTest);
            ((dorgbTestSchCheck)retValue).Description = "В процессе выполнения данного теста производится имитация приёма команды, при этом отслеживается результат отработки на блоках аппарата.";
          }
          break;
        case TestTypesEnum.CMD_START:
          {
            var ctlTest = new CtlTest();
            ctlTest.Mod = CtlTestMods.StartCmd;
            ctlTest.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            retValue = new dorgbTestSchCheck("Имитация пуска команд (ПРД)", width, ctlTest);
            ((dorgbTestSchCheck)retValue).Description = "В процессе выполнения данного теста производится имитация пуска команды, при этом отслеживается результат отработки на блоках аппарата.";
          }
          break;
        case TestTypesEnum.RELAY_CHECK:
          {
            var ctlTest = new CtlTest();
            ctlTest.Mod = CtlTestMods.Relay;
            ctlTest.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            retValue = new dorgbTestSchCheck("Имитация срабатывания сигнальных реле", width, ctlTest);
            ((dorgbTestSchCheck)retValue).Description = "В процессе выполнения данного теста производится имитация срабатывания сигнальных реле, при этом отслеживается результат отработки на блоках аппарата.";
          }
          break;
        case TestTypesEnum.TRANSMIT_CF_PA:
          break;
        case TestTypesEnum.SIGN_RELAY_CHECK:
          break;
        case TestTypesEnum.DISCREET_INPUTS_CHECK:
          break;
        case TestTypesEnum.TELEMECHANIC_CHECK:
          break;
        case TestTypesEnum.RECEIVE_CF_PA_RXTXHF:
          break;
        case TestTypesEnum.RECEIVE_CF_PA_RXTXDGTL:
          break;
        case TestTypesEnum.OUTPUT_RELAY_PA_CHECK:
          break;
        case TestTypesEnum.DOUBLE_FREQUENCY_CHECK:
          break;
        default:
          break;
      }
      return retValue;
    }
    /// <summary>
    /// Invoke is synchronous, so a non-UI caller waits until the UI thread has applied the change.
    /// Both branches do the same work: test boxes and the test panel are enabled only while testing
    /// is on.
    /// </summary>
    void Controls_TestingModeChanged(object sender, ChangedEventArgs<bool> e)
    {
      bool mode = e.New;
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(() =>
        {
          btnTestMode.Checked = mode;

          foreach (var dorgb in lst_groupRadioBoxes)
            dorgb.Enabled = mode;
          scTests.Panel2.Enabled = mode;
        }));
      }
      else 

      {

        btnTestMode.Checked = mode;

        foreach (var dorgb in lst_groupRadioBoxes)
          dorgb.Enabled = mode;
        scTests.Panel2.Enabled = mode;
      }
    }
    /// <summary>
    /// Finds the sender's index and restacks it and every box below it, starting from the sender's
    /// current Y. Each box goes at drgb_X_testing with a gap of DRGB_HSPACE. Example: sender at
    /// Y=100 with height 40 and a gap of 5 puts the next box at Y=145. Boxes above the sender are
    /// untouched, and an unknown sender changes nothing.
    /// </summary>
    void DRGBTesting_OpenClose(object sender, bool imclosed)
    {
      int y = start_drgb_Y_testing;
      int drgb_num = -1;

      for (int i = 0; i < lst_groupRadioBoxes.Count; i++)
        if (sender == lst_groupRadioBoxes[i])
        {
          drgb_num = i;
          break;
        }

      if (drgb_num >= 0)
      {
        y = lst_groupRadioBoxes[drgb_num].Location.Y;

        for (int i = drgb_num; i < lst_groupRadioBoxes.Count; i++)
        {
          lst_groupRadioBoxes[i].Location = new Point(drgb_X_testing, y);
          y += lst_groupRadioBoxes[i].Size.Height + DRGB_HSPACE;
        }
      }
    }
    /// <summary>
    /// Only stores the origin; ResetDGBYTestingCounter must be called afterwards for
    /// GetNextDGBYTesting to start from it.
    /// </summary>
    void SetStartDGBTestingPoint(int x, int y)
    {
      start_drgb_Y_testing = y;
      drgb_X_testing = x;
    }
    /// <summary>
    /// Returns the current Y and then advances by a fixed step that ignores the box's real height.
    /// Example: start 10, gap 5, height 30 yields 10, 45, 80.
    /// </summary>
    int GetNextDGBYTesting()
    {
      var retvalue = drgb_Y_counter_testing;
      drgb_Y_counter_testing += DRGB_HSPACE + DRGB_HEIGHT;
      return retvalue;
    }
    void ResetDGBYTestingCounter()
    {
      drgb_Y_counter_testing = start_drgb_Y_testing;
    }
    /// <summary>
    /// The clicked box becomes the only radio-checked one; every other box is unchecked in the else
    /// branch.
    /// </summary>
    void dgrbListTesting_MouseClick(object sender, MouseEventArgs e)
    {
      for (int i = 0; i < lst_groupRadioBoxes.Count; i++)
        if (lst_groupRadioBoxes[i] == sender)
        {
          // The launcher is stopped before the advanced state read is added and restarted
          // afterwards, so the new action is picked up on restart.
          RequestManager.Launcher.Stop();
          RequestManager.Launcher.AddAction(RequestManager,
              t_req_worker_handler_type.DEV_ALL_STATE_ADVANCED_READ,
              new object[] { t_request_manager_req_holder_type.MAIN_FORM },
              null, null);
          RequestManager.Launcher.Start();

          lst_groupRadioBoxes[i].SetRadioCheck(true);
          activeBlockGroup_testing = lst_groupRadioBoxes[i];
          // All panel controls are hidden first, so only the selected test's control ends up
          // visible.
          for (int j = 0; j < scTests.Panel2.Controls.Count; j++)
            scTests.Panel2.Controls[j].Visible = false;

          if (sender is dorgbTestSchCheck)
          {
            // A box's control is added and sized only the first time; later clicks reuse it at
            // whatever size it has.
            if (!scTests.Panel2.Controls.Contains(((dorgbTestSchCheck)sender).Control))
            {
              ((dorgbTestSchCheck)sender).Control.Size = scTests.Panel2.Size;
              scTests.Panel2.Controls.Add(((dorgbTestSchCheck)sender).Control);
            }
            ((dorgbTestSchCheck)sender).Control.Visible = true;
          }
        }
        else
          lst_groupRadioBoxes[i].SetRadioCheck(false);
    }

    void StartTestIndicator()
    {
      // Changes only the button's check state; TestingMode and its event are not touched.
      btnTestMode.Checked = true;
    }

    void StopTestIndicator()
    {
      btnTestMode.Checked = false;
    }

    void InitTstTab()
    {
    }

    /// <summary>
    /// Считывает информацию из Логов и выводит их в ListBox
    /// </summary>
    void ReadLog()
    {
      // The box is cleared before BeginUpdate, so the clear repaints on its own.
      listBox1.Items.Clear();
      var logLines = RequestManager.Client.Transport.Log.GetStrings();
      listBox1.BeginUpdate();
      for (int i = 0; i < logLines.Count; i++)
      {
        // Only transport log lines containing the exact marker, with two trailing spaces, are
        // parsed for addresses. Every line is still shown.
        var splitString = logLines[i].Split(new string[] { "Put TX arr:  " }, StringSplitOptions.None);
        if (splitString.Length > 1)
        {
          var putTxArr = splitString[1].Split(' ');
          // Needs more than two tokens after the marker and a decimal first token that fits a
          // byte. An address already cached is not parsed again. Example: "Put TX arr:  18 5 7"
          // caches key "18".
          if ((putTxArr.Length > 2) && !dict_addr_name.ContainsKey(putTxArr[0]) && byte.TryParse(putTxArr[0], out var addr))
          {
            var addrName = DevUtils.AddrToString(addr);
            dict_addr_name.Add(putTxArr[0], addrName);
          }
        }
        listBox1.Items.Add(logLines[i]);
      }
      // Integer division gives the number of fully visible rows. Setting TopIndex to count minus
      // rows, clamped at 0, scrolls to the end. Example: 50 items, height 160, item height 16
      // gives 10 rows and TopIndex 40.
      var itemsCnt = listBox1.ClientSize.Height / listBox1.ItemHeight;
      listBox1.TopIndex = Math.Max(listBox1.Items.Count - itemsCnt, 0);

      listBox1.EndUpdate();

      listBox2.Items.Clear();
      // The client log fills the second box with the same scroll-to-end rule and no address
      // parsing.
      logLines = RequestManager.Client.Log.GetStrings();
      listBox2.BeginUpdate();
      for (int i = 0; i < logLines.Count; i++)
        listBox2.Items.Add(logLines[i]);
      itemsCnt = listBox2.ClientSize.Height / listBox2.ItemHeight;
      listBox2.TopIndex = Math.Max(listBox2.Items.Count - itemsCnt, 0);
      listBox2.EndUpdate();
    }

    /// <summary>
    /// Изменение значение настройки через парсинг типа данных
    /// </summary>
    void ChangeSettingsValue(string _setting_str, ref byte _obj)
    {
      // On a parse failure, such as "256" or an empty string, _obj keeps its old value and the
      // error path runs.
      byte tmp = 0;
      if (byte.TryParse(_setting_str, out tmp))
        _obj = tmp;
      else
        IncorrectSettingsShow();
    }

    void ChangeSettingsValue(string _setting_str, ref ushort _obj)
    {
      ushort tmp = 0;
      if (ushort.TryParse(_setting_str, out tmp))
        _obj = tmp;
      else
        IncorrectSettingsShow();
    }

    /// <summary>
    /// Изменение значение настройки через парсинг типа данных с проверкой на минимальное
    /// и максимальное значения
    /// </summary>
    void ChangeSettingsValue(string _setting_str, ref byte _obj, byte MinValue, byte MaxValue)
    {
      byte tmp = 0;
      // Both bounds are inclusive. Example: min 1, max 10 accepts "10" and rejects "11"; "-1"
      // already fails the byte parse.
      if (byte.TryParse(_setting_str, out tmp) && (tmp <= MaxValue) && (tmp >= MinValue))
        _obj = tmp;
      else
        IncorrectSettingsShow();
    }

    void ChangeSettingsValue(string _setting_str, ref uint _obj, uint MinValue, uint MaxValue)
    {
      uint tmp = 0;
      if (uint.TryParse(_setting_str, out tmp) && (tmp <= MaxValue) && (tmp >= MinValue))
        _obj = tmp;
      else
        IncorrectSettingsShow();
    }

    int ValueIndexGetFromStr(string _prefix, string _val)
    {
      int helpVal = -1;
      // Strips the prefix plus " №" and subtracts one, turning a 1-based label into a 0-based
      // index. Example: prefix "Канал" and value "Канал №3" give 2. A failed parse gives -1, and a
      // value shorter than the stripped part makes Remove throw.
      int.TryParse(_val.Remove(0, (_prefix + " №").Length), out helpVal);
      helpVal -= 1;
      return helpVal;
    }

    void IncorrectSettingsShow()
    {
      MessageBox.Show("Неверный ввод параметра");
      // After the message UpdateDevSettings is called, whatever the rejected input was.
      UpdateDevSettings();
    }

    void FillLstsWithValues(Controls.SettingsHolder _settingsHolder, object _obj)
    {
      if (_obj != null)
      {
        // Each entry supplies the label text at index 0 and the value text at index 1. The label's
        // Tag keeps the source object; a null object adds no lines.
        var lst_dev_setting_names_values = ReflectionCommon.GetValuesWithDescription(_obj.GetType(), _obj);

        for (int i = 0; i < lst_dev_setting_names_values.Count; i++)
        {
          var setting = lst_dev_setting_names_values[i];
          Label lbl = new Label();
          lbl.Text = setting[0];

          lbl.Tag = _obj;
          TextBox helpP = new TextBox();
          helpP.Text = setting[1];
          helpP.TextAlign = HorizontalAlignment.Right;

          _settingsHolder.LineAdd(lbl, helpP);
        }
      }
    }

    void FillLstsWithValues(ref List<Label> lst_param_name, ref List<Control> lst_param_val, object _obj)
    {
      if (_obj != null)
      {
        // Same as the SettingsHolder overload, but labels and editors go into two parallel lists
        // at matching positions.
        List<string[]> lst_dev_setting_names_values = ReflectionCommon.GetValuesWithDescription(_obj.GetType(), _obj);

        for (int i = 0; i < lst_dev_setting_names_values.Count; i++)
        {
          string[] setting = lst_dev_setting_names_values[i];
          Label lbl = new Label();
          lbl.Text = setting[0];

          lbl.Tag = _obj;
          lst_param_name.Add(lbl);
          TextBox helpP = new TextBox();
          helpP.Text = setting[1];
          helpP.TextAlign = HorizontalAlignment.Right;

          lst_param_val.Add(helpP);
        }
      }
    }

    /// <summary>
    /// Unknown types, or subtypes with no case, leave the name empty; COMMON with no subtype is
    /// also empty on purpose.
    /// </summary>
    static string GetBlockName(byte addr)
    {
      byte _dev_type = Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
      string addrName = string.Empty;
      switch (_dev_type)
      {
        case (byte)t_cbnt_ntwrk_dev_type.CCM:
          addrName = "ЦKK";
          break;
        case (byte)t_cbnt_ntwrk_dev_type.ERM:
          addrName = "МИР";
          break;
        case (byte)t_cbnt_ntwrk_dev_type.MM:
          addrName = "МУ";
          break;
        case (byte)t_cbnt_ntwrk_dev_type.RXTX:
          switch (Device_t.GetDeviceSubTypeFromDevAdd(addr))
          {
            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
              addrName = "СФС";
              break;
            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
              addrName = "ЦКС/ЦКУ";
              break;
            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
              addrName = "ПРМ/ПРД";
              break;
          }
          break;
        case (byte)t_cbnt_ntwrk_dev_type.COMMON:
          switch (Device_t.GetDeviceSubTypeFromDevAdd(addr))
          {
            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
              addrName = "";
              break;
            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
              addrName = "ВХ";
              break;
            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
              addrName = "ВЫХ";
              break;
            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
              addrName = "ЛУМ";
              break;
            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
              addrName = "ФПА";
              break;
            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
              addrName = "БП";
              break;
            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
              addrName = "ИНОГО ТИПА";
              break;
          }
          break;
      }
      return addrName;
    }

    void FillAddrComboBox(ComboBox cb)
    {
      cb.Items.Clear();
      var addrs = RequestManager.GetAddrListFromNwrkSpec();

      if (addrs != null)
      {
        for (int i = 0; i < addrs.Count; i++)
        {
          // Addresses below 0x12 are left out; the first remaining entry is selected if there is
          // one. A null list leaves the box empty.
          if (addrs[i] >= 0x12)
          {
            cb.Items.Add(DevUtils.Addr2String(addrs[i]));
          }
        }
        if (cb.Items.Count > 0)
          cb.SelectedIndex = 0;
      }
    }

    void InitBlockStateAdvanced()
    {
      // The same handler serves both the advanced and the plain state-read notifications, so
      // either one refreshes the block list.
      RequestManager.From2deviceReqDevAllAdvancedStateReadDelegate += RM_AllDevAdvancedStateRead_BlockStateTab;
      RequestManager.From2deviceReqReadIndiLstDelegate += RM_IndiListRead_BlockAdvancedStatesTab;
      RequestManager.From2deviceReqDevStateReadDelegate += RM_AllDevAdvancedStateRead_BlockStateTab;
      view_manager.RefreshViewDelegate += BlockIndiRefresh_Settings;
    }

    public void SentReqToGetStateAdvanced()
    {
      // Nothing is queued without a good connection or if the break dialog is declined. Otherwise
      // six reads are queued in order.
      if (RequestManager.Connection == t_ConnectionStat.Good)
      {
        if (ScriptMachine.ShowBreakDialog())
        {
          ScriptMachine.Queue(CommScripts.ReadFWVer());
          ScriptMachine.Queue(CommScripts.ReadHardVer());
          ScriptMachine.Queue(CommScripts.ReadDevContexts());
          ScriptMachine.Queue(CommScripts.ReadAdvStates());
          ScriptMachine.Queue(CommScripts.ReadExtStates());
          ScriptMachine.Queue(CommScripts.ReadIndilist());
          // Called right after queuing, in the same call, not from a completion callback.
          UpdateDevAdvancedState();
        }
      }
      else
        MessageBox.Show("Недоступно без подключения к устройству.");
    }

    /// <summary>
    /// Обновление полей при возникновении события чтения статуса устройства
    /// </summary>
    void RM_AllDevAdvancedStateRead_BlockStateTab(t_request_manager_req_holder_type holder)
    {
      // The holder argument is ignored; the list is refilled from the current Device.
      LstBlockFill(Device);
    }

    void RM_IndiListRead_BlockAdvancedStatesTab(t_request_manager_req_holder_type holder)
    {
      foreach (var g in lst_block_group_settings)
      {
        // Every settings group reloads its connection state after an indicator list read.
        g.ReloadIndiConnectionStat();
      }
    }

    void BlockIndiRefresh_Settings()
    {
      UpdateDevAdvancedState();
    }

    void ScriptMachine_LoopTestScriptFinished(object sender, ScriptResultArgs e)
    {
      // Assumes the args are ValueEventArgs<Script>; any other type makes this cast throw.
      var sign = (CommSignature)((ValueEventArgs<Script>)e).Value.Signature;
      Invoke(new MethodInvoker(() =>
      {
        // The refill runs on the UI thread through Invoke, only for loop-test-run scripts.
        if (sign == CommSignature.LOOPTEST_RUN || sign == CommSignature.LOOPTEST_RUN)
          cbLoopTest_Refill();
      }));
    }

    void loopContainer_dispatchAddrVal()
    {
      // Forwards to the spec status handler with the MAIN_FORM holder.
      RM_SpecStatusRead_RequestTab(t_request_manager_req_holder_type.MAIN_FORM);
    }



  }
}
