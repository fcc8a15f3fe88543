/*
 * Wraps a native transmit parameter object whose single float level is read and written straight
 * through P/Invoke. The public constructor allocates and owns the native object, and Dispose or
 * the finalizer deletes it only while it is owned.
 */
namespace pjsip {

using System;
using System.Runtime.InteropServices;

public class AudioMediaTransmitParam : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal AudioMediaTransmitParam(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(AudioMediaTransmitParam obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The flag is cleared before Dispose so the native object survives and only its pointer is
  /// returned. It throws when this wrapper does not own the memory.
  /// </summary>
  internal static HandleRef swigRelease(AudioMediaTransmitParam obj) {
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

  ~AudioMediaTransmitParam() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Zeroing the handle makes later calls do nothing, and the lock serializes concurrent calls.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          pjsua2PINVOKE.delete_AudioMediaTransmitParam(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// No local copy is kept, so every get and set goes to the native field.
  /// </summary>
  public float level {
    set {
      pjsua2PINVOKE.AudioMediaTransmitParam_level_set(swigCPtr, value);
    } 
    get {
      float ret = pjsua2PINVOKE.AudioMediaTransmitParam_level_get(swigCPtr);
      return ret;
    } 
  }

  public AudioMediaTransmitParam() : this(pjsua2PINVOKE.new_AudioMediaTransmitParam(), true) {
  }

}

}
