using UnityEngine;

/// <summary>
/// Runs in the editor too, so ticking active in the inspector applies the file without entering
/// play mode.
/// </summary>
[ExecuteInEditMode]
public class ReaderController : MonoBehaviour
{
	public string path = @"C:example.txt";

	public bool active = false;

	// Start is called before the first frame update
	public void Start()
	{

	}

	// Update is called once per frame
	public void Update()
	{
		if (active)
		{
			GameObject body = this.gameObject;
			// The whole file is read on each activation, and the first line is skipped as a
			// header.
			string[] lines = System.IO.File.ReadAllLines(path);

			for (int i = 1; i < lines.Length; i++)
			{

				string selectedParent = "";
				// A non-empty first column picks a direct child of this object as the body for the
				// rows that follow; a missing name throws.
				string[] dataField = lines[i].Split('\t');

				// body means nothing on start of the line in the txt file so this object is the variable for the all childs
				if (!string.IsNullOrEmpty(dataField[0]))
				{
					body = this.gameObject.transform.Find(dataField[0]).gameObject;
				}
				else if (dataField.Length > 6) // a blank line or a row of fewer than seven columns is skipped
				{

					//this part takes anything between tabs in the txt file so it can be processed for the tree
					for (int j = 0; j < 6; j++)
					{
						// The last non-empty column among the first six names the part to
						// configure.
						if (!string.IsNullOrEmpty(dataField[j])) { selectedParent = dataField[j]; }
					}

					Debug.Log(selectedParent);

					GameObject selectedChild = GetChild(body, selectedParent);

					//wherever is a config for velocity a config is made (could add more but wasnt part of the srs but must not be in the same if else chain)
					// The mastspin: there were mottors so the values has been inputed by every line not at once like other stuff for that recongnision in the next if statement 
					if (selectedChild != null && !string.IsNullOrEmpty(dataField[6]))
					{
						if (dataField[6] == "Rotation")
						{

							var engineBase = selectedChild.GetComponent<EngineBase>();

							//the data fields for the rotation and velocity which is next

							string selectedAxis = dataField[7];

							// An axis other than X, Y or Z leaves the axis unchanged.
							switch (selectedAxis)
							{
								case "X":
									engineBase.axis = new Vector3(1f, 0f, 0f);
									break;
								case "Y":
									engineBase.axis = new Vector3(0f, 1f, 0f);
									break;
								case "Z":
									engineBase.axis = new Vector3(0f, 0f, 1f);
									break;
							}

							switch (dataField[8])
							{
								// "-infinity" and "infinity" map to float infinities, and other
								// text goes through float.Parse with the current culture.
								case "-infinity":
								{
									engineBase.minimum = float.NegativeInfinity;
									break;
								}
								case "infinity":
								{
									engineBase.minimum = float.PositiveInfinity;
									break;
								}
								default:
								{
									engineBase.minimum = float.Parse(dataField[8]);
									break;
								}
							}

							switch (dataField[9])
							{
								case "-infinity":
								{
									engineBase.maximum = float.NegativeInfinity;
									break;
								}
								case "infinity":
								{
									engineBase.maximum = float.PositiveInfinity;
									break;
								}
								default:
								{
									engineBase.maximum = float.Parse(dataField[9]);
									break;
								}
							}
						}
						//both of this was made to implement to the component the requered values from the serious points in the txt
						var engineAcc = selectedChild.GetComponent<EngineAcc>();
						// This applies to every row with column 6 set, not only Rotation rows, and
						// int.Parse throws on decimals.
						engineAcc.acceleration = int.Parse(dataField[10]);
						engineAcc.maxSpeed = int.Parse(dataField[11]);
					}
				}
			}

			Debug.Log("done");
			// Reset so the file is applied once per activation.
			active = false;
		}
	}

	// method that uses the tree of the parent to select the required body mostly for the mast
	private GameObject GetChild(GameObject parent, string name)
	{
		// Searches depth-first, with later matches overwriting earlier ones; returns null if no
		// descendant has the name, and the row is then skipped.
		GameObject found = null;
		void GetChildRep(GameObject node, string name)
		{
			Transform child = node.transform.Find(name);
			if (child == null)
			{
				if (node.transform.childCount > 0)
				{
					for (int i = 0; i < node.transform.childCount; i++)
					{
						GetChildRep(node.transform.GetChild(i).gameObject, name);
					}
				}
			}
			else
			{
				found = child.gameObject;
			}
		}
		GetChildRep(parent, name);
		return found;
	}

}
