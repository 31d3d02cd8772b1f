/*
 * Adds nothing to ShellHeader; it only provides a separate component type.
 */
using UnityEngine;

public class PrimeSubHeader : ShellHeader
{

}
