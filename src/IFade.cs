/*
 * Requires implementers to expose one readable and writable float property named Range.
 */
using UnityEngine;
using UnityEngine.UI;

public interface IFade
{
    float Range { get; set; }
}
