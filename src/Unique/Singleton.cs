/*
 * Holds one T per closed generic type, created by new T() at type initialization and returned by
 * Instance.
 */
using UnityEngine;

namespace Unique
{
    public class Singleton<T> where T:new ()
    {
        protected static T instance = new T();

        protected Singleton() {

        }

        public static T Instance
        {
            get
            { 
                return instance;
            }
        }
    }

}
