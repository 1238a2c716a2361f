/*
 * Measuring units for ingredients; Spoon is 0 through Piece at 3.
 */
using UnityEngine;

public enum IngredientUnit
{
	Spoon,
	Cup,
	Bowl,
	Piece
}
