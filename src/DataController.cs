/*
 * Holds static arrays of sprite name strings, one per category, plus the button sprite names;
 * Start and Update are empty, so the class acts only through these shared arrays.
 */
using UnityEngine;

public class DataController : MonoBehaviour
{
	/// <summary>
	/// Public and not readonly, so any class can reassign entries, and every reader sees the
	/// change.
	/// </summary>
	public static string[] strButtonSprites =
	{
		"Accessories",
		"Background",
		"Bags",
		"Dress",
		"Eyes",
		"Hair",
		"Mouth",
		"Shoes",
		"Skirts",
		"Tops",
		"Body"
	};
	public static string[] strAccessories =
	{
		"accessories-1a",
		"accessories-1b",
		"accessories-1c",
		"accessories-2a",
		"accessories-2b",
		"accessories-2c"
	};
	public static string[] strBgs =
	{
		"bg-1",
		"bg-2",
		"bg-3",
		"bg-4"
	};
	public static string[] strBag =
	{
		"bags-1a",
		"bags-1b",
		"bags-1c",
		"bags-2a",
		"bags-2b",
		"bags-2c",
		"bags-3a"
	};
	/// <summary>
	/// Has one entry, so index 0 is its only valid index.
	/// </summary>
	public static string[] strBody =
	{
		"skin-1"
	};
	public static string[] strDress = 
	{
		"dress-1",
		"dress-2",
		"dress-3",
		"dress-4",
		"dress-5",
		"dress-6",
		"dress-7",
		"dress-8"
	};
	/// <summary>
	/// The trailing comma is legal C# and adds no element; the array has five entries.
	/// </summary>
	public static string[] strEyes =
	{
		"eyes-1",
		"eyes-2",
		"eyes-3",
		"eyes-4",
		"eyes-5",
	};
	public static string[] strHair =
	{
		"hair-1a",
		"hair-1b",
		"hair-1c",
		"hair-2a",
		"hair-2b",
		"hair-2c",
		"hair-3a",
		"hair-3b",
		"hair-3c"
	};
	public static string[] strMouth =
	{
		"lips-1",
		"lips-2",
		"lips-3",
		"lips-4",
		"lips-5"
	};
	public static string[] strShoes =
	{
		"shoes-1a",
		"shoes-1b",
		"shoes-1c",
		"shoes-2a",
		"shoes-2b",
		"shoes-2c",
		"shoes-3a",
		"shoes-3b"
	};
	public static string[] strSkirts =
	{
		"skirts-1a",
		"skirts-1b",
		"skirts-1c",
		"skirts-2a",
		"skirts-2b",
		"skirts-2c",
		"skirts-3a",
		"skirts-3b",
		"skirts-3c"
	};
	public static string[] strTops =
	{
		"tops-1a",
		"tops-1b",
		"tops-1c",
		"tops-2a",
		"tops-2b",
		"tops-2c",
		"tops-3a",
		"tops-3b",
		"tops-3c"
	};

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
