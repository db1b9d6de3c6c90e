/*
 * Empty OTIAP subclass, so iOS purchases behave exactly as OTIAP does.
 */
using UnityEngine;

public class OTIOSIAP : OTIAP 
{
}
