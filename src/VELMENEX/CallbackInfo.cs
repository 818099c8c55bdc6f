/*
 * Keyed registry of multicast Action callbacks held in five separate Hashtables, one per argument
 * count from zero to four, so one key can hold an independent callback at each arity. Add combines
 * a handler into whatever the key holds, and Set replaces it. Run calls each handler in turn
 * inside its own try/catch, logs any failure to the Unity console and continues with the rest.
 * Clone copies the tables shallowly; because delegates are immutable and Add and Set replace
 * entries, later changes to a clone don't reach the original.
 */
using System;
using UnityEngine;
using System.Collections;

namespace VELMENEX
{
    public class CallbackInfo
    {
        public CallbackInfo Clone()
        {
            return new CallbackInfo()
            {
                callbacks = callbacks.Clone() as Hashtable,
                callbacks1 = callbacks1.Clone() as Hashtable,
                callbacks2 = callbacks2.Clone() as Hashtable,
                callbacks3 = callbacks3.Clone() as Hashtable,
                callbacks4 = callbacks4.Clone() as Hashtable
            };
        }

        Hashtable callbacks = new Hashtable();
        public Action Get(object key)
        {
            // A Hashtable indexer throws on a null key, so lookups map null to the empty string; a
            // missing key reads as null.
            if (key == null) key = string.Empty;
            return callbacks[key] as Action;
        }

        public void Set(object key, Action value)
        {
            callbacks[key] = value;
        }
        public void Add(object key, Action value)
        {
            // Delegate + treats null as empty, so the first Add stores value itself and later Adds
            // append in call order.
            Set(key, Get(key) + value);
        }

        public void Run(object key)
        {
            Action actions = Get(key);
            if (actions != null)
            {
                // Invoking the handlers one by one, rather than the combined delegate, keeps a
                // throwing handler from stopping the ones after it.
                Delegate[] delegates = actions.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    // Each entry is cast back to Action; an Action's invocation list holds only
                    // Action delegates, so the cast succeeds.
                    try
                    {
                        (delegates[i] as Action)();
                    }
                    catch (Exception e)
                    {
                        // Exceptions are logged and not rethrown, so callers of Run don't see
                        // handler failures.
                        Debug.LogException(e);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for one-argument handlers; T1 is part of the stored delegate type, so
        /// Get&lt;int&gt; and Get&lt;string&gt; on one key are not interchangeable.
        /// </summary>
        Hashtable callbacks1 = new Hashtable();
        public Action<T1> Get<T1>(object key)
        {
            if (key == null) key = string.Empty;
            return callbacks1[key] as Action<T1>;
        }

        public void Set<T1>(object key, Action<T1> value)
        {
            callbacks1[key] = value;
        }
        public void Add<T1>(object key, Action<T1> value)
        {
            // If the key holds an Action with a different T1, Get returns null here and Add
            // overwrites the entry with value alone.
            Set<T1>(key, Get<T1>(key) + value);
        }

        public void Run<T1>(object key, T1 t1)
        {
            Action<T1> actions = Get<T1>(key);
            if (actions != null)
            {
                Delegate[] delegates = actions.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    try
                    {
                        (delegates[i] as Action<T1>)(t1);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        /// <summary>
        /// Two-argument table, with the same null-key, combine and per-handler logging rules as
        /// above.
        /// </summary>
        Hashtable callbacks2 = new Hashtable();
        public Action<T1, T2> Get<T1, T2>(object key)
        {
            if (key == null) key = string.Empty;
            return callbacks2[key] as Action<T1, T2>;
        }

        public void Set<T1, T2>(object key, Action<T1, T2> value)
        {
            callbacks2[key] = value;
        }
        public void Add<T1, T2>(object key, Action<T1, T2> value)
        {
            Set<T1, T2>(key, Get<T1, T2>(key) + value);
        }

        public void Run<T1, T2>(object key, T1 t1, T2 t2)
        {
            Action<T1, T2> actions = Get<T1, T2>(key);
            if (actions != null)
            {
                Delegate[] delegates = actions.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    try
                    {
                        (delegates[i] as Action<T1, T2>)(t1, t2);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        /// <summary>
        /// Three-argument table, same rules.
        /// </summary>
        Hashtable callbacks3 = new Hashtable();
        public Action<T1, T2, T3> Get<T1, T2, T3>(object key)
        {
            if (key == null) key = string.Empty;
            return callbacks3[key] as Action<T1, T2, T3>;
        }

        public void Set<T1, T2, T3>(object key, Action<T1, T2, T3> value)
        {
            callbacks3[key] = value;
        }
        public void Add<T1, T2, T3>(object key, Action<T1, T2, T3> value)
        {
            Set<T1, T2, T3>(key, Get<T1, T2, T3>(key) + value);
        }

        public void Run<T1, T2, T3>(object key, T1 t1, T2 t2, T3 t3)
        {
            Action<T1, T2, T3> actions = Get<T1, T2, T3>(key);
            if (actions != null)
            {
                Delegate[] delegates = actions.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    try
                    {
                        (delegates[i] as Action<T1, T2, T3>)(t1, t2, t3);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        /// <summary>
        /// Four-argument table, the highest arity kept.
        /// </summary>
        Hashtable callbacks4 = new Hashtable();
        public Action<T1, T2, T3, T4> Get<T1, T2, T3, T4>(object key)
        {
            if (key == null) key = string.Empty;
            return callbacks4[key] as Action<T1, T2, T3, T4>;
        }

        public void Set<T1, T2, T3, T4>(object key, Action<T1, T2, T3, T4> value)
        {
            callbacks4[key] = value;
        }
        public void Add<T1, T2, T3, T4>(object key, Action<T1, T2, T3, T4> value)
        {
            Set<T1, T2, T3, T4>(key, Get<T1, T2, T3, T4>(key) + value);
        }

        public void Run<T1, T2, T3, T4>(object key, T1 t1, T2 t2, T3 t3, T4 t4)
        {
            Action<T1, T2, T3, T4> actions = Get<T1, T2, T3, T4>(key);
            if (actions != null)
            {
                Delegate[] delegates = actions.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    try
                    {
                        (delegates[i] as Action<T1, T2, T3, T4>)(t1, t2, t3, t4);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
