/*
 * Hands out a single NativeMethodsHelperBase implementation, chosen from the running platform on
 * first access and cached for the rest of the process.
 */
using UnityEngine;

namespace ValdeFen.GameBoost
{
    class NativeMethodsHelper
    {
        private static readonly object padlock = new object();
        private static NativeMethodsHelperBase _singleton;

        internal static NativeMethodsHelperBase Instance{
            get{
                // The lock makes the null check and the creation one step, so threads reaching
                // Instance together still build only one helper.
                lock (padlock)
                {
                    if (_singleton == null)
                    {
                        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.XBOX360)
                        {
                            _singleton = new NativeMethodsHelperInternal();
                        }
                        else
                        {
                            _singleton = new NativeMethodsHelperShared();
                        }
                    }
                return _singleton;
                }
            }
        }

    }
}
