/*
 * Runs a queue of device actions one at a time. Each queued entry names a public method of a
 * sender object, found by reflection through its action-type attribute, and the launcher invokes
 * it and then waits for the owner to report the outcome. The owner calls ActionEndProcessing when
 * an action has completed, which may wait a set delay before it starts the next entry, or
 * ActionError when it failed, which re-runs the same action up to three more times before raising
 * OnError. When the queue runs dry the launcher disables itself and raises OnEndWork. isEnabled
 * gates every step, so Stop halts the chain after the action in progress.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using CommClassLib.Utils;
using CommClassLib.Reflection;
using CommClassLib.IEC61850;
using System.Timers;

namespace CommClassLib.RequestManager
{
    public class ActionLauncher
    {
        public string Description;

        public delegate void OnStartWorkDelegate();
        public delegate void OnEndWorkDelegate();
        public delegate void OnErrorDelegate();
        /// <summary>
        /// One queued entry holds the resolved method, the target and arguments to invoke it with,
        /// and what to do after it completes. The two constructors are exclusive: the first carries
        /// an end callback and no delay, the second a delay and no callback.
        /// </summary>
        public class CustomAction
        {
            public CommClassLib.Utils.t_req_worker_handler_type MethodType;
            public MethodInfo Info;
            public object[] Parameters;
            public object Sender;
            public Delegate OnEndDelegate;
            public object[] OnEndArgs;

            public bool DelayAfterComplete;
            /// <summary>
            /// Milliseconds the launcher waits on a one-shot timer before the next action; read
            /// only when DelayAfterComplete is set.
            /// </summary>
            public int Delay;

            public CustomAction(CommClassLib.Utils.t_req_worker_handler_type _method, MethodInfo _info, object[] _prms, object _sender, Delegate _on_end_delegate, object[] _delegate_args)
            {
                MethodType = _method;
                Info = _info;
                Parameters = _prms;
                Sender = _sender;
                OnEndDelegate = _on_end_delegate;
                OnEndArgs = _delegate_args;

                DelayAfterComplete = false;
                Delay = 0;
            }

            public CustomAction(CommClassLib.Utils.t_req_worker_handler_type _method, MethodInfo _info, object[] _prms, object _sender,int DelayAfterEnd)
            {
                MethodType = _method;
                Info = _info;
                Parameters = _prms;
                Sender = _sender;
                OnEndDelegate = null;
                OnEndArgs = null;

                DelayAfterComplete = true;
                Delay = DelayAfterEnd;
            }

        }
        /// <summary>
        /// Actions waiting to run, in the order they were added; the running one is moved out into
        /// _crrnt_action.
        /// </summary>
        private Queue<CustomAction> _actionlist;
        private CustomAction _crrnt_action;

        public bool isEnabled { get; set; }

        public event OnStartWorkDelegate OnStartWork;
        public event OnEndWorkDelegate OnEndWork;
        public event OnErrorDelegate OnError;

        /// <summary>
        /// Failed attempts of the current action, reset to zero each time a new action is dequeued.
        /// With ACTION_REPEAT_NUM at 3 an action is tried at most four times: the fourth
        /// ActionError call brings the counter to 4 and raises OnError instead of a retry.
        /// </summary>
        int ActionRepeatCounter = 0;
        const int ACTION_REPEAT_NUM = 3;
        public RequestManager_t Owner;
        public ActionLauncher(RequestManager_t _owner)
        {
            _actionlist = new Queue<CustomAction>();
            isEnabled = false;
            Owner = _owner;
        }

        public ActionLauncher() : this(null)
        {
        }

        /// <summary>
        /// The public method marked with the action's attribute (overloads of one name are told
        /// apart by the attribute, not by the name)
        /// </summary>
        private static MethodInfo FindActionMethod(object _sender, CommClassLib.Utils.t_req_worker_handler_type _method, object[] _prms)
        {
            var attr = new attrMethodReqManagerActionType(_method);
            MethodInfo[] found = Array.FindAll(_sender.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance),
                mi => Array.Exists(mi.GetCustomAttributes(true), x => (x as Attribute).Match(attr)));
            // Several methods may carry one action: the one whose parameters the given ones fit
            int given = (_prms == null) ? 0 : _prms.Length;
            // A method fits when the given count lies between its required and total parameter
            // counts. Example: with one argument given, M(int a, int b) needs two and is skipped,
            // while M(int a, int b = 0) fits. If none fits, the first attributed method is used
            // anyway; null comes back only when no method carries the attribute.
            MethodInfo fit = Array.Find(found, mi => given <= mi.GetParameters().Length &&
                given >= Array.FindAll(mi.GetParameters(), p => !p.IsOptional).Length);
            return fit ?? (found.Length > 0 ? found[0] : null);
        }

        /// <summary>
        /// Drops all pending actions and disables the launcher. An action already running is not
        /// interrupted, but its completion will no longer start anything.
        /// </summary>
        public void Clear()
        {
            _actionlist.Clear();
            Stop();
        }

        /// <summary>
        /// Queuing does not start anything; Start must be called afterwards. A null sender makes
        /// the lookup throw, and the catch below swallows that.
        /// </summary>
        public void AddAction(object _sender, CommClassLib.Utils.t_req_worker_handler_type _method, object[] _prms, Delegate _on_end_delegate, object[] _delegate_args)
        {
            try
            {
                // Actions are found by the attribute that matches the request type. If no match is
                // found, or the lookup throws, the action is silently not queued.
                {
                    MethodInfo mi = FindActionMethod(_sender, _method, _prms);
                    if (mi != null)
                        _actionlist.Enqueue(new CustomAction(_method, mi, _prms, _sender, _on_end_delegate, _delegate_args));
                }
            }
            catch (Exception)
            {

            }

        }

        public void AddAction(object _sender, CommClassLib.Utils.t_req_worker_handler_type _method, object[] _prms)
        {
            AddAction(_sender, _method, _prms, null, null);
        }

        public void AddAction(object _sender, CommClassLib.Utils.t_req_worker_handler_type _method, object[] _prms, Delegate _on_end_delegate)
        {
            AddAction(_sender, _method, _prms, _on_end_delegate, null);
        }

        /// <summary>
        /// Same lookup as above, but the entry has no end callback and waits DelayAfterEnd
        /// milliseconds after completion before the next action starts.
        /// </summary>
        public void AddAction(object _sender, CommClassLib.Utils.t_req_worker_handler_type _method, object[] _prms, int DelayAfterEnd)
        {
            try
            {
                {
                    MethodInfo mi = FindActionMethod(_sender, _method, _prms);
                    if (mi != null)
                        _actionlist.Enqueue(new CustomAction(_method, mi, _prms, _sender, DelayAfterEnd));
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// The owner calls this once the current action has completed. The end callback runs first,
        /// with its stored arguments, on the calling thread. The next action then starts either at
        /// once or from the timer's Elapsed handler, which runs on a thread-pool thread, so in the
        /// delayed case the following action is launched from that thread.
        /// </summary>
        public void ActionEndProcessing()
        {

            if (_crrnt_action.OnEndDelegate != null)
            {
                _crrnt_action.OnEndDelegate.DynamicInvoke(_crrnt_action.OnEndArgs);
            }

            if (_crrnt_action.DelayAfterComplete)
            {
                System.Timers.Timer _t = new System.Timers.Timer();

                _t.Interval = _crrnt_action.Delay;
                _t.AutoReset = false;
                _t.Elapsed += delegate(object obj, ElapsedEventArgs e)
                {
                    EndProcessAndStartNext();

                };

                _t.Start();
            }
            else
            {
                EndProcessAndStartNext();
            }
        }

        /// <summary>
        /// Re-runs the current action with the same arguments and does not touch
        /// ActionRepeatCounter.
        /// </summary>
        public void ActionRestart()
        {
            ExecuteCurrentAction();
        }

        private void EndProcessAndStartNext()
        {
            //если только что выполненное действие было в очереди на остановку, то начало следующего не выполняется, иначе запускаем следующее
            if (isEnabled)
            {
                if (ActionQueueNotEmpty())
                {
                    ExecuteNextAction();
                }
                else
                {
                    Stop();

                    if (OnEndWork != null)
                    {
                        OnEndWork();
                    }

                }
            }
        }

        /// <summary>
        /// Does nothing on an empty queue, so isEnabled stays false and OnEndWork is not raised.
        /// </summary>
        public void Start()
        {
            if (ActionQueueNotEmpty())
            {
                isEnabled = true;

                ExecuteNextAction();
            }
        }

        public void Stop()
        {
            isEnabled = false;
        }

        /// <summary>
        /// Ignored while the launcher is disabled. Once the retries are used up, OnError is raised
        /// and nothing else is started.
        /// </summary>
        public void ActionError()
        {
            if (isEnabled)
            {
                if (++ActionRepeatCounter > ACTION_REPEAT_NUM)
                {
                    if (OnError != null)
                    {
                        OnError();
                    }
                }
                else
                {
                    ActionRestart();
                }
            }

        }

        public bool ActionQueueNotEmpty()
        {
            if (_actionlist.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void ExecuteCurrentAction()
        {
            if (isEnabled)
            {
                try
                {
                    // Optional parameters the action leaves out get their default values.
                    object[] prms = _crrnt_action.Parameters ?? new object[0];
                    // Padding example: the entry holds one argument and the method has three
                    // parameters, the third optional with default 5. prms grows to three, slot 1
                    // becomes null and slot 2 becomes 5. Array.Resize allocates a new array, so
                    // the stored Parameters stay unchanged for a retry.
                    ParameterInfo[] pis = _crrnt_action.Info.GetParameters();
                    if (prms.Length < pis.Length)
                    {
                        int given = prms.Length;
                        Array.Resize(ref prms, pis.Length);
                        for (int i = given; i < pis.Length; i++)
                            prms[i] = pis[i].IsOptional ? pis[i].DefaultValue : null;
                    }
                    // Too many arguments, wrong types or an exception inside the method all throw
                    // here. The catch then raises OnError directly, without counting a retry.
                    _crrnt_action.Info.Invoke(_crrnt_action.Sender, prms);
                }
                catch (Exception)
                {
                    if (OnError != null)
                    {
                        OnError();
                    }
                }
            }
        }

        /// <summary>
        /// Resets the retry counter before running the dequeued action, so each action gets its own
        /// three retries.
        /// </summary>
        private bool ExecuteNextAction()
        {
            if (isEnabled)
            {
                if (ActionQueueNotEmpty())
                {
                    _crrnt_action = _actionlist.Dequeue();
                    ActionRepeatCounter = 0;
                    ExecuteCurrentAction();
                    return true;
                }
            }

            return false;

        }
    }
}
