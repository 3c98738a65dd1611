/*
 * Lays out a grid of cell prefab copies under this object and finds cells by row and column or by
 * name.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUITable : MonoBehaviour
{
	public GameObject m_oElement;	// prefab of a cell
	public int m_iColumns = 6;
	public Vector2 m_vSpacing = Vector2.one;
	public List<GameObject> m_aoElements = new List<GameObject>();

	// cells fill the rows left to right, rows go down; named prefab name + index
	public void generateAllElements(int _iElements)
	{
		for (int i = 0; i < _iElements; i++)
		{
			GameObject oElement = (GameObject)Instantiate(m_oElement);
			oElement.name = m_oElement.name + i.ToString();
			oElement.transform.parent = transform;
			// Example with 6 columns: cell 8 goes to column 2, row 1, at (2 × spacing.x,
			// −spacing.y).
			oElement.transform.localPosition = new Vector3((i % m_iColumns) * m_vSpacing.x, -(i / m_iColumns) * m_vSpacing.y, 0f);
			oElement.transform.localRotation = Quaternion.identity;
			oElement.transform.localScale = m_oElement.transform.localScale;
			m_aoElements.Add(oElement);
		}
	}

	public GUIElement getGUIElement(int _iRow, int _iColumn)
	{
		// This row-major index matches the layout in generateAllElements. getElementIndex returns
		// -1 when no cell has the name.
		return m_aoElements[_iRow * m_iColumns + _iColumn].GetComponent<GUIElement>();
	}

	public int getElementIndex(string _sName)
	{
		return m_aoElements.FindIndex(oElement => oElement.name == _sName);
	}
}
