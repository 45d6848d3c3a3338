/*
 * Serializable enum of four values; triggerEnter is zero, the default.
 */
using System;

[Serializable]
public enum WhenToActivate
{
    triggerEnter,
    triggerExit,
    StayInTrigger,
    awake
}
