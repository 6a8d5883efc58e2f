/// <summary>
/// Signature taking a method name, arguments and by-reference state, and returning an object array.
/// </summary>
internal delegate object[] InvokeHandler(string methodName, object[] parameters, ref object state);
