using UnityEngine;

/// <summary>
/// Only a field type of the import and export buttons in this version.
/// </summary>
public class UIPopUpImportExport : MonoBehaviour
{
}
