// Stand-in for Unity's API: UnityEngine.Assertions.AssertionException.
using System;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : userMessage + "\n" + message)
        {
        }
    }
}
