/*
 * Marks methods passed to native code as callbacks for Mono AOT; the type is not stored.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute {
	public MonoPInvokeCallbackAttribute(Type type) {
	}
}
