using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CommClassLib.Comm_client;
using CommClassLib.Device;
using CommClassLib.Scripts;
using CommClassLib.Reflection;
using CommClassLib.RequestManager;
using CommClassLib.TcpIpComm;
using CommClassLib.Utils;
using Xunit;

namespace PelleLin.Tests
{
    public class CommTests
    {
        /// <summary>
        /// A tiny device on 127.0.0.1: reads whole frames (header, size, padding, CRC) and writes
        /// back what Answer builds from each, one write per reply.
        /// </summary>
        sealed class TinyDevice : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system choose a free port; Port reads it back from LocalEndpoint
            /// once the listener has started.
            /// </summary>
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// Every whole frame read, in arrival order; Serve adds under a lock on the list, and
            /// the tests read it after their waits have ended.
            /// </summary>
            public readonly List<byte[]> Received = new List<byte[]>();
            /// <summary>
            /// Returning null sends nothing for that frame, so the client sees no answer.
            /// </summary>
            public Func<comm_client.pc2device_frame, byte[]> Answer;

            public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

            public TinyDevice(Func<comm_client.pc2device_frame, byte[]> answer)
            {
                Answer = answer;
                // Started in the constructor, so Port is valid and connections are accepted as
                // soon as the object exists.
                listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            /// <summary>
            /// Loops until len bytes have arrived; returns false if the stream ends first (Read
            /// returns 0), which ends the current connection.
            /// </summary>
            static bool ReadAll(NetworkStream s, byte[] buf, int off, int len)
            {
                while (len > 0)
                {
                    int n = s.Read(buf, off, len);
                    if (n <= 0) return false;
                    off += n; len -= n;
                }
                return true;
            }

            /// <summary>
            /// Serves one connection at a time: the next one is accepted only after the previous
            /// closes. Any exception, including the one raised from AcceptTcpClient once Dispose
            /// stops the listener, silently ends the thread.
            /// </summary>
            void Serve()
            {
                try
                {
                    while (true)
                    {
                        using (var c = listener.AcceptTcpClient())
                        {
                            var s = c.GetStream();
                            var head = new byte[9];
                            while (ReadAll(s, head, 0, 9))
                            {
                                // The data size is little-endian in header bytes 7 and 8.
                                int size = head[7] | (head[8] << 8);
                                // Header 9 + data + CRC 4, rounded up to a multiple of 4: size 4
                                // gives (13+4+3)/4*4 = 20, and size 2 gives 18/4*4 = 16, i.e. 9+2
                                // padded to 12, plus 4.
                                int total = (13 + size + 3) / 4 * 4;
                                var frame = new byte[total];
                                Array.Copy(head, frame, 9);
                                if (!ReadAll(s, frame, 9, total - 9)) break;
                                lock (Received) Received.Add(frame);
                                var req = new comm_client.pc2device_frame();
                                req.ToStruct(frame);
                                var reply = Answer(req);
                                if (reply != null) s.Write(reply, 0, reply.Length);
                            }
                        }
                    }
                }
                catch (Exception) { }
            }

            public void Dispose() { listener.Stop(); }
        }

        /// <summary>
        /// Answer frames always carry to_device 0x51 and the request's id, type, addr and param; a
        /// null data gives size 0.
        /// </summary>
        static byte[] Reply(comm_client.pc2device_frame req, byte[] data, bool badCrc = false)
        {
            var f = new comm_client.pc2device_frame
            {
                to_device = 0x51, id = req.id, type = req.type, addr = req.addr, param = req.param,
                data = data, size = (ushort)(data == null ? 0 : data.Length)
            };
            f.PutCRC();
            // Flipped after PutCRC has computed it, so the stored CRC no longer matches and the
            // client's check fails.
            if (badCrc) f.crc ^= 1;
            return f.ToArray();
        }

        [Fact]
        public void Request_goes_out_padded_with_crc_answer_accepted_and_bad_crc_answer_refused()
        {
            bool corrupt = false;
            using (var dev = new TinyDevice(req => Reply(req, new byte[] { 9, 8 }, corrupt)))
            {
                var client = new comm_client();
                var transport = new sockets_transport { RemoteIP = "127.0.0.1", RemotePort = dev.Port };
                client.Transport = transport;
                Assert.True(client.find_app());     // ping, connect, probe answered with a good CRC

                var answers = new List<comm_client.pc2device_frame>();
                var errors = new List<t_comm_client_errors>();
                var got = new AutoResetEvent(false);
                client.CommClientAnswerFrovDevReceivedDelegate += f => { answers.Add(f); got.Set(); };
                // Only the give-up error sets the event, so the second wait lasts through all the
                // CRC errors until the request is abandoned.
                client.CommClientOnErrorDelegate += e => { errors.Add(e); if (e == t_comm_client_errors.comm_client_no_answer_error) got.Set(); };
                client.Run();
                try
                {
                    var req = new comm_client.pc2device_frame
                    {
                        to_device = 0x51, id = 7, type = 0, addr = 6, data = new byte[] { 1, 2, 3, 4 }, size = 4,
                        TimeOut = 3500, CountRepeat = 2
                    };
                    req.PutCRC();
                    req.Checked = true;
                    client.add_request(req);
                    Assert.True(got.WaitOne(3000));

                    byte[] sent = dev.Received[dev.Received.Count - 1];
                    Assert.Equal(20, sent.Length);              // 9 header + 4 data + 3 x 0xFF + 4 CRC
                    Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF }, new[] { sent[13], sent[14], sent[15] });
                    var back = new comm_client.pc2device_frame();
                    back.ToStruct(sent);
                    Assert.True(back.CheckCRC());
                    Assert.Equal((byte)7, answers[0].id);
                    Assert.True(answers[0].Checked);
                    Assert.Equal(new byte[] { 9, 8 }, answers[0].GetData());

                    // Every answer with a bad CRC: two repeats, then the request is given up.
                    corrupt = true;
                    // Counts only the frames sent for request 8 from here on.
                    int before = dev.Received.Count;
                    req.id = 8;
                    req.PutCRC();
                    req.Checked = true;
                    client.add_request(req);
                    Assert.True(got.WaitOne(5000));
                    // No answer with a bad CRC reached the answer delegate.
                    Assert.Single(answers);
                    // Three frames: the first send plus CountRepeat = 2 resends, each answered
                    // with a bad CRC and each logged as crc_error before no_answer.
                    Assert.Equal(3, dev.Received.Count - before);
                    Assert.Equal(new[] { t_comm_client_errors.comm_client_crc_error, t_comm_client_errors.comm_client_crc_error,
                        t_comm_client_errors.comm_client_crc_error, t_comm_client_errors.comm_client_no_answer_error }, errors.ToArray());
                }
                finally
                {
                    // In finally, so the client is released even when an assertion fails; the
                    // status check after it depends on this.
                    client.CloseResources();
                }
                // After deinit the socket is gone: the status is an error, not an exception.
                Assert.Equal(t_status.status_error, transport.get_status());
            }
        }

        [Fact]
        public void Request_resent_after_a_partial_answer_and_one_longer_than_the_receive_buffer_take_the_whole_answer()
        {
            int sends = 0;
            byte[] big = Enumerable.Range(0, 10000).Select(i => (byte)i).ToArray();
            // The first send of request 7 gets only 5 bytes of its answer, the resend the whole one;
            // request 8 gets an answer longer than the TCP receive array.
            using (var dev = new TinyDevice(req =>
            {
                // The 10000 bytes repeat 0..255 by the byte cast, and their length still fits the
                // 16-bit size field.
                var reply = Reply(req, req.id == 8 ? big : new byte[] { 9, 8 });
                // True only for the first send of request 7: its answer is cut to 5 bytes, shorter
                // than the 9-byte header, so the client must time out after 1000 ms and resend
                // once (CountRepeat 1).
                if (req.id == 7 && sends++ == 0)
                    Array.Resize(ref reply, 5);
                return reply;
            }))
            {
                var client = new comm_client();
                client.Transport = new sockets_transport { RemoteIP = "127.0.0.1", RemotePort = dev.Port };
                Assert.True(client.find_app());

                var answers = new List<comm_client.pc2device_frame>();
                var errors = new List<t_comm_client_errors>();
                var got = new AutoResetEvent(false);
                client.CommClientAnswerFrovDevReceivedDelegate += f => { answers.Add(f); got.Set(); };
                // Here every error sets the event, so an error would end the wait early, and
                // Assert.Empty would report it.
                client.CommClientOnErrorDelegate += e => { errors.Add(e); got.Set(); };
                client.Run();
                try
                {
                    var req = new comm_client.pc2device_frame
                    {
                        to_device = 0x51, id = 7, type = 0, addr = 6, data = new byte[] { 1, 2, 3, 4 }, size = 4,
                        TimeOut = 1000, CountRepeat = 1
                    };
                    req.PutCRC();
                    req.Checked = true;
                    client.add_request(req);
                    Assert.True(got.WaitOne(5000));
                    Assert.Empty(errors);
                    Assert.Equal(2, sends);
                    Assert.Equal(new byte[] { 9, 8 }, answers[0].GetData());

                    // No data in the request, but its answer is far longer than the client's
                    // receive array; all 10000 bytes must come back in one answer.
                    var longReq = new comm_client.pc2device_frame { to_device = 0x51, id = 8, type = 0, addr = 6, size = 0, TimeOut = 1000 };
                    longReq.PutCRC();
                    longReq.Checked = true;
                    client.add_request(longReq);
                    Assert.True(got.WaitOne(5000));
                    Assert.Empty(errors);
                    Assert.Equal(big, answers[1].GetData());
                }
                finally
                {
                    client.CloseResources();
                }
            }
        }

        [Fact]
        public void Connected_over_tcp_the_time_read_script_refuses_another_id_and_finishes_with_the_signature_listeners_wait_for()
        {
            // mSec holds seconds and milliseconds together: 30*1000+400 = 30400 is 30 s 400 ms,
            // and Year 24 is read back as 2024, as the assertion below expects.
            var clock = new sCP56 { mSec = 30 * 1000 + 400, Min = 20, Hour = 10, Day = 17, Month = 5, Year = 24 };
            int clockReqs = 0;
            using (var dev = new TinyDevice(req =>
            {
                // Requests other than internal service get an empty answer.
                if (req.type != (byte)t_rem_dbg_cmd_type.t_rem_internal_service)
                    return Reply(req, null);
                // The first clock answer carries another id: it must not be taken as the answer.
                if (clockReqs++ == 0)
                    req.id++;
                return Reply(req, CommonUtils.MarshallStructToArray(clock));
            }))
            {
                var rm = RequestManager_t.Instance;
                rm.Deinit();    // a link an earlier test left open would be reused by Init
                Assert.True(rm.Init(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", dev.Port));
                ScriptResultArgs finished = null;
                var done = new ManualResetEvent(false);
                // ScriptFinished is shared by every script of the singleton machine, so only the
                // time-read signature ends the wait.
                ScriptResultHandler listener = (sender, e) =>
                {
                    if (e.Value.Signature == (uint)CommSignature.DEV_TIME_READ) { finished = e; done.Set(); }
                };
                ScriptMachine.Instance.ScriptFinished += listener;
                try
                {
                    // Reset first, so the date asserted below can only have come from this
                    // script's answer.
                    Device_t.Instance.dev_time = DateTime.MinValue;
                    ScriptMachine.Instance.Queue(CommScripts.ReadTime(0x51));
                    Assert.True(done.WaitOne(30000));
                    Assert.True(finished.Success);
                    Assert.Equal(new DateTime(2024, 5, 17, 10, 20, 30, 400), Device_t.Instance.dev_time);
                    // The answer with the wrong id was not taken: the request went out once more.
                    Assert.Equal(2, clockReqs);
                }
                finally
                {
                    // Unsubscribed and deinitialised in finally, so neither the listener nor the
                    // link leaks into other tests.
                    ScriptMachine.Instance.ScriptFinished -= listener;
                    rm.Deinit();
                }
            }
        }

        [Fact]
        public void Launcher_link_connects_to_a_listening_launcher_and_fails_without_one()
        {
            var rm = RequestManager_t.Instance;
            rm.Deinit();    // a link an earlier test left open would be reused by Init
            // A listener on port 0 yields a free port; stopping it at once leaves that port with
            // no listener, so the first Init must fail.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int freePort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (var launcher = new TinyDevice(req => Reply(req, null)))
            {
                try
                {
                    // The failing Init comes first, on the same singleton, so the later success
                    // also shows that a failed Init does not block the next one.
                    Assert.False(rm.Init(t_lolevel_connection_type.kl3, "127.0.0.1", freePort));
                    Assert.True(rm.Init(t_lolevel_connection_type.kl3, "127.0.0.1", launcher.Port));
                }
                finally
                {
                    rm.Deinit();
                }
            }
        }

        // The firmware and board versions of all blocks (the launcher's ALL_DEV_FIRMWARE_VER_READ and
        // ALL_DEV_HARDWARE_VER_READ, as the main window's version marker queues them) read from the
        // stand-in's cabinet: the progress rises block by block and reaches 100 once, at the end.
        [Fact]
        public void Versions_read_of_all_blocks_reaches_100_once_at_the_end()
        {
            var firmware = new List<int>();
            var hardware = new List<int>();
            MainWindowDeviceTests.WithCabinet("1111", port => ThisThread.Run(() =>
            {
                RequestManager_t rm = RequestManager_t.Instance;
                // The lambda captures the variable, not the list, so switching seen routes later
                // progress into the hardware list.
                List<int> seen = firmware;
                ProgressChangedEventHandler progress = (s, e) => seen.Add(e.ProgressPercentage);
                rm.Worker.ProgressChanged += progress;
                rm.GetAllDevFirmwareVer(t_request_manager_req_holder_type.NONE);
                // Called with the condition that the worker is no longer busy, before seen
                // switches, so the two reads' progress cannot mix.
                StartTests.Pump(() => !rm.Worker.IsBusy);
                seen = hardware;
                rm.GetAllDevHardwareVer(t_request_manager_req_holder_type.NONE);
                StartTests.Pump(() => !rm.Worker.IsBusy);
                rm.Worker.ProgressChanged -= progress;
            }, 30000));
            // Six values: a start at 0, then five steps of 20 ending at 100, with no repeat of
            // 100.
            Assert.Equal(new[] { 0, 20, 40, 60, 80, 100 }, firmware);
            Assert.Equal(new[] { 0, 20, 40, 60, 80, 100 }, hardware);
        }

        /// <summary>
        /// Actions found by attribute, as RequestManager_t marks them
        /// </summary>
        public class ActionOwner
        {
            /// <summary>
            /// Each invoked method appends a line here, in call order, for the final assertion.
            /// </summary>
            public readonly List<string> Calls = new List<string>();

            /// <summary>
            /// The test passes three arguments and expects speed 3, so the launcher must fill the
            /// optional _speed from its default.
            /// </summary>
            [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_FW_WRITE)]
            public void WriteFlash(byte _addr, object _data, byte _area, int _speed = 3)
            {
                Calls.Add("WriteFlash " + _addr + " " + _area + " " + _speed);
            }

            [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_GET_EVENTS)]
            public void GetEvents(byte _to_device, bool _by_index)
            {
                Calls.Add("GetEvents " + _to_device);
            }

            /// <summary>
            /// An overload without the attribute; with two arguments the test expects the
            /// attributed GetEvents to be called instead.
            /// </summary>
            public void GetEvents(byte _to_device, bool _by_index, DateTime rejectDate, bool needReject)
            {
                Calls.Add("GetEvents with date");
            }

            /// <summary>
            /// Shares DEV_FIRMWARE_VER_READ with GetOneDevFirmwareVer; the single byte argument
            /// matches only the latter's parameter list, which the expected calls confirm.
            /// </summary>
            [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_FIRMWARE_VER_READ)]
            public void ReadFWverion(t_request_manager_req_holder_type _holder, byte _dev_addr)
            {
                Calls.Add("ReadFWverion " + _dev_addr);
            }

            [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_FIRMWARE_VER_READ)]
            public void GetOneDevFirmwareVer(byte _dev_addr)
            {
                Calls.Add("GetOneDevFirmwareVer " + _dev_addr);
            }
        }

        [Fact]
        public void Launcher_runs_actions_with_optional_parameter_left_out_overloaded_or_sharing_an_attribute()
        {
            var owner = new ActionOwner();
            var launcher = new ActionLauncher();
            bool failed = false;
            launcher.OnError += () => failed = true;
            // The null stands for the object parameter _data.
            launcher.AddAction(owner, t_req_worker_handler_type.DEV_FW_WRITE, new object[] { (byte)5, null, (byte)1 });
            launcher.AddAction(owner, t_req_worker_handler_type.DEV_GET_EVENTS, new object[] { (byte)7, false });
            launcher.AddAction(owner, t_req_worker_handler_type.DEV_FIRMWARE_VER_READ, new object[] { (byte)9 });

            // Start plus two ActionEndProcessing calls yield three calls, one per added action in
            // the order added, as the assertion below expects.
            launcher.Start();
            launcher.ActionEndProcessing();
            launcher.ActionEndProcessing();

            // OnError was never raised while the three actions ran.
            Assert.False(failed);
            Assert.Equal(new[] { "WriteFlash 5 1 3", "GetEvents 7", "GetOneDevFirmwareVer 9" }, owner.Calls);
        }
    }
}
