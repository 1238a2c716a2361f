/*
 * Four texture keys; play is 0, then t_share, f_share and b_share as 1–3.
 */
using UnityEngine;

public enum MyTextures{
	play,t_share,f_share,b_share
}
