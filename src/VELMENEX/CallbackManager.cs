/*
 * Keeps a static map from generated GUID strings to CallbackInfo registries. It also keeps a
 * persistent GameObject named CallbackManager, whose ExternCallback turns a delimited string into
 * a Run on the matching registry.
 */
using System;
using UnityEngine;
using System.Collections;

namespace VELMENEX
{
    public class CallbackManager : MonoBehaviour
    {
        static CallbackManager ins;
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        static void Init()
        {
            if (ins == null)
            {
                ins = new GameObject("CallbackManager").AddComponent<CallbackManager>();
                DontDestroyOnLoad(ins);
            }
        }

        //external
        void ExternCallback(string msg)
        {
            // Expects guid|type|param. For example, "ab12|X|" has an empty param and runs
            // zero-argument handlers, while "ab12|X|hi" runs string handlers with "hi". The type
            // field must name an EventType member.
            string[] chips = msg.Split('|');
            string guid = chips[0];
            string type = chips[1];
            string param = chips[2];

            Debug.Log("ExternCallback = " + guid + " - "+ type + " - "+ param);
            if(string.IsNullOrEmpty(param)){
                Get(guid).Run((EventType)Enum.Parse(typeof(EventType), type));    
            }else{
                Get(guid).Run<string>((EventType)Enum.Parse(typeof(EventType), type), param);
            }
        }

        //management
        static Hashtable callbacks = new Hashtable();
        public static string Set(CallbackInfo cbi){
            string guid = Guid.New();

            callbacks[guid] = cbi;

            return guid;
        }

        public static CallbackInfo Get(string guid){
            CallbackInfo ci = callbacks[guid] as CallbackInfo;

            // An unknown guid yields a fresh CallbackInfo that is never stored, so Run on it does
            // nothing.
            if(ci == null){
                ci = new CallbackInfo();
            }

            return ci;
        }
    }
}
