/*
 * Returns the current time in milliseconds: ToFileTime counts 100-nanosecond ticks since 1601 UTC,
 * and dividing by 10000 converts ticks to milliseconds.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;



namespace Assets.scripts.com.sellelio.pk.util
{
    public class TimeUtil
    {
        public TimeUtil()
        {
        }
        public static long getMillisecond()
        {
            return DateTime.Now.ToFileTime() / 10000;


        }
    }
}
