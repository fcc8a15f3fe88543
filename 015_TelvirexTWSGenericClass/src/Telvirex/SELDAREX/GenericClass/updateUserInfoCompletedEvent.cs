/*
 * Defines a parameterless void delegate type, so handlers receive no data.
 */
namespace Telvirex.SELDAREX.GenericClass
{
  public delegate void updateUserInfoCompletedEvent();
}
