/*
 * Queues coroutines and starts them from Update, taking one item per frame from each of two
 * independent queues, so work pushed together runs staggered across frames. Coroutines from the
 * first queue are also recorded by their enumerator. This lets KillCoroutine stop one by type and
 * hash code, unless it was pushed as don't-destroy. Reset stops everything both queues have
 * started and empties the queues.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace View {
    public class FunctionPoolViewScript : ViewScript {
        public static FunctionPoolViewScript Instance;
        /// <summary>
        /// Pending enumerators of the first queue, started front first.
        /// </summary>
        List<IEnumerator> list_function = new List<IEnumerator>();
        List<Coroutine> list_coroutine = new List<Coroutine>(); 
     
        List<IEnumerator> list_function_2 = new List<IEnumerator>();
        List<Coroutine> list_coroutine_2 = new List<Coroutine>();

        /// <summary>
        /// Maps each started first-queue enumerator to its Coroutine so KillCoroutine can find it;
        /// second-queue coroutines are never added here.
        /// </summary>
        Dictionary<IEnumerator,Coroutine> coroutine_dict = new Dictionary<IEnumerator,Coroutine>(); 

        /// <summary>
        /// Enumerators pushed with is_dont_destroy; KillCoroutine skips any started enumerator that
        /// matches one of these.
        /// </summary>
        List<IEnumerator> list_dont_destroy = new List<IEnumerator>(); 
        [HideInInspector]
        public bool is_ok = true;
        [HideInInspector]
        public bool is_ok_2 = true;
        // Use this for initialization
        void Awake()
        {
            is_ok = true;
            is_ok_2 = true;
            Instance = this;
        }
        void Start () {
       
        }
	
        // Update is called once per frame
        void Update ()
        {
            // Only the front item is handled each frame, so three pushed enumerators start over
            // three consecutive frames; a null entry is dropped without starting anything.
            if (is_ok == true && list_function.Count > 0)
            {
                if (list_function[0] != null)
                {
                    Coroutine coroutine = StartCoroutine(list_function[0]);
                    list_coroutine.Add(coroutine);
                    coroutine_dict.Add(list_function[0], coroutine);
			
                }
                list_function.RemoveAt(0);             
            }
            if (is_ok_2 == true && list_function_2.Count > 0) {
                if (list_function_2[0] != null) {
                    list_coroutine_2.Add(StartCoroutine(list_function_2[0]));
                }
                list_function_2.RemoveAt(0);
            }
        }

        public void Push(IEnumerator item, bool is_dont_destroy = false)
        {
            // An enumerator already waiting in the queue is not added again, and in that case it
            // is not registered as don't-destroy either.
            if (!list_function.Contains(item))
            {
               
                list_function.Add(item);
                if(is_dont_destroy)
                {
                    Debug.LogError("DONT KILL");
                    list_dont_destroy.Add(item);
                }
            }
        }
        public void Push_2(IEnumerator item)
        {
            if (!list_function_2.Contains(item))
            {
                list_function_2.Add(item);
            }
        }
        public void InvokeNextFunction()
        {
            
        }
        /// <summary>
        /// Looks for a started first-queue enumerator whose runtime type equals type and whose hash
        /// code equals hash_tag, then stops its coroutine and forgets it.
        /// </summary>
        public void KillCoroutine(Type type,int hash_tag)
        {
            foreach(KeyValuePair<IEnumerator,Coroutine> pair in coroutine_dict)
            {
                bool is_contain = false;
                int max = list_dont_destroy.Count;
                IEnumerator func = pair.Key;
                // Protection compares runtime type and hash code rather than the reference, so any
                // enumerator equal to a protected one on both counts is kept.
                for(int i = 0; i < max;i++)
                {
                    if( func != null &&
                        list_dont_destroy[i] != null &&
                        func.GetType() == (list_dont_destroy[i].GetType()) &&
                        func.GetHashCode() == (list_dont_destroy[i].GetHashCode()))
                    {
                        is_contain = true; 
                        break;
                       
                     
                    }
                  
                  
                }
                if (is_contain)
                {
                    Debug.LogError("CONTAIN KILL");
                    continue;
                }
             

                if (  func != null &&
                      func.GetType() == type &&
                      func.GetHashCode() ==hash_tag &&
                      !list_dont_destroy.Contains(func))
                {
                    Debug.LogError("KILL COROUTINE");
                    StopCoroutine(pair.Value);
                    coroutine_dict.Remove(func);
                    // Leaving the loop right after the removal keeps the dictionary from being
                    // enumerated after it changed, and stops at most one coroutine per call.
                    break;
                }
            }
        }
        public void Reset()
        {
            Debug.Log("Function Pool Reset");
           
            is_ok = false;
            is_ok_2 = false;
            for (int i = 0; i < list_coroutine.Count; i++)
            {
                if (list_coroutine[i] != null)
                {
                    StopCoroutine(list_coroutine[i]);
                }
            }
            for (int i = 0; i < list_coroutine_2.Count; i++)
            {
                if (list_coroutine_2[i] != null)
                {
                    StopCoroutine(list_coroutine_2[i]);
                }
            }
            // Only the queues and the started-coroutine lists are cleared; coroutine_dict and
            // list_dont_destroy keep their entries.
            list_coroutine.Clear();
            list_function.Clear();
           
            list_function_2.Clear();
            list_coroutine_2.Clear();
            is_ok = true;
            is_ok_2 = true;
        }
    }

}
