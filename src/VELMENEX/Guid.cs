/*
 * Returns a new random GUID as 32 hex digits without hyphens.
 */
using System;
using UnityEngine;

namespace VELMENEX
{
    public class Guid
    {
        public static string New(){
            return System.Guid.NewGuid().ToString("n");
        }
    }
}
