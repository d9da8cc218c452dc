using Defiance;
using UnityEngine;

namespace Obnebex
{
	/// <summary>
	/// Class holding types and methods that can be used by the Defiance save system. Keeps calls to main project classes in one place.
	/// </summary>
	public class SaveSystemUtility
	{
	}
}
