using System;
using System.Collections;
using System.Collections.Generic;

public static class InvokeHelper
{
public static IEnumerator Invoke(Action action, float delay) { return null; }
public static IEnumerator Invoke<T>(Action<T> action, T arg, float delay) { return null; }
public static void CancelInvoke(IEnumerator invoke) { }
}
