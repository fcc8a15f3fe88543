/*
 * Wraps a native audio media port so managed code can create it with a name and audio format and
 * handle its frame callbacks. The public constructor allocates the native object. It then uses
 * reflection to find which of the two frame callbacks a subclass overrides, and passes delegates
 * for those to the native side. When native code calls back, the private director methods wrap the
 * raw frame pointer and dispatch to the managed virtual method. Dispose and swigRelease both read
 * and clear the inherited ownership flag.
 */
namespace pjsip {

using System;
using System.Runtime.InteropServices;

public class AudioMediaPort : AudioMedia {
  private HandleRef swigCPtr;
  public delegate void SwigDelegateAudioMediaPort_0(IntPtr frame);
  public delegate void SwigDelegateAudioMediaPort_1(IntPtr frame);
  /// <summary>
  /// These fields keep each delegate given to native code reachable as long as this object is. A
  /// null field means that callback is not overridden.
  /// </summary>
  private SwigDelegateAudioMediaPort_0 swigDelegate0;
  private SwigDelegateAudioMediaPort_1 swigDelegate1;

  /// <summary>
  /// The base wrapper receives the upcast pointer, while this class keeps the original pointer for
  /// its own calls.
  /// </summary>
  internal AudioMediaPort(IntPtr cPtr, bool cMemoryOwn) : base(pjsua2PINVOKE.AudioMediaPort_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(AudioMediaPort obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clearing the flag before Dispose keeps Dispose from deleting the native object, so only the
  /// handle is dropped and the pointer is handed to the caller. It throws if this wrapper does not
  /// own the memory.
  /// </summary>
  internal static HandleRef swigRelease(AudioMediaPort obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          pjsua2PINVOKE.delete_AudioMediaPort(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public AudioMediaPort() : this(pjsua2PINVOKE.new_AudioMediaPort(), true) {
    SwigDirectorConnect();
  }

  public void createPort(string name, MediaFormatAudio fmt) {
    pjsua2PINVOKE.AudioMediaPort_createPort(swigCPtr, name, MediaFormatAudio.getCPtr(fmt));
    if (pjsua2PINVOKE.SWIGPendingException.Pending) throw pjsua2PINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void onFrameRequested(MediaFrame frame) {
    // An override that calls the base reaches this branch and uses the explicit native entry point
    // rather than the plain one.
    if (SwigDerivedClassHasMethod("onFrameRequested", swigMethodTypes0))
      pjsua2PINVOKE.AudioMediaPort_onFrameRequestedSwigExplicitAudioMediaPort(swigCPtr, MediaFrame.getCPtr(frame));
    else
      pjsua2PINVOKE.AudioMediaPort_onFrameRequested(swigCPtr, MediaFrame.getCPtr(frame));
    // Errors raised natively are held as pending and rethrown here as managed exceptions.
    if (pjsua2PINVOKE.SWIGPendingException.Pending) throw pjsua2PINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void onFrameReceived(MediaFrame frame) {
    if (SwigDerivedClassHasMethod("onFrameReceived", swigMethodTypes1))
      pjsua2PINVOKE.AudioMediaPort_onFrameReceivedSwigExplicitAudioMediaPort(swigCPtr, MediaFrame.getCPtr(frame));
    else
      pjsua2PINVOKE.AudioMediaPort_onFrameReceived(swigCPtr, MediaFrame.getCPtr(frame));
    if (pjsua2PINVOKE.SWIGPendingException.Pending) throw pjsua2PINVOKE.SWIGPendingException.Retrieve();
  }

  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("onFrameRequested", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateAudioMediaPort_0(SwigDirectorMethodonFrameRequested);
    if (SwigDerivedClassHasMethod("onFrameReceived", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateAudioMediaPort_1(SwigDirectorMethodonFrameReceived);
    // This runs only after the native object exists, and passes null for any callback the subclass
    // leaves alone.
    pjsua2PINVOKE.AudioMediaPort_director_connect(swigCPtr, swigDelegate0, swigDelegate1);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo[] methodInfos = this.GetType().GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
    foreach (System.Reflection.MethodInfo methodInfo in methodInfos) {
      if (methodInfo.DeclaringType == null || methodInfo.Name != methodName)
        continue;
      System.Reflection.ParameterInfo[] parameters = methodInfo.GetParameters();
      if (parameters.Length != methodTypes.Length)
        continue;
      bool parametersMatch = true;
      for (int i = 0; i < parameters.Length; i++) {
        if (parameters[i].ParameterType != methodTypes[i]) {
          parametersMatch = false;
          break;
        }
      }
      // For a subclass MyPort overriding onFrameRequested(MediaFrame), the declaring type MyPort
      // derives from AudioMediaPort and differs from the base definition's declaring type, so this
      // returns true. On a plain AudioMediaPort it returns false.
      if (parametersMatch && methodInfo.IsVirtual && methodInfo.DeclaringType.IsSubclassOf(typeof(AudioMediaPort)) && (methodInfo.DeclaringType != methodInfo.GetBaseDefinition().DeclaringType))
        return true;
    }
    return false;
  }

  private void SwigDirectorMethodonFrameRequested(global::System.IntPtr  frame) {
    // The frame wrapper is created without ownership, so disposing it never frees the native
    // frame.
    onFrameRequested(new MediaFrame(frame, false));
  }

  private void SwigDirectorMethodonFrameReceived(global::System.IntPtr  frame) {
    onFrameReceived(new MediaFrame(frame, false));
  }

  private static Type[] swigMethodTypes0 = new Type[] { typeof(MediaFrame) };
  private static Type[] swigMethodTypes1 = new Type[] { typeof(MediaFrame) };
}

}
