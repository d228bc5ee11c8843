/*
 * Holds a static table of 50 page name strings that every instance shares; the component's Start
 * and Update hooks are empty.
 */
using UnityEngine;

public class LevelPage : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Valid indexes run 0 to 49, with Atom at 0 and Country at 49.
    /// </summary>
    public static string[] pagestr = new string[] { "Atom", "Cell",
        "Seed", "Sprout", "Root", "Saplings", "Leaf", "Petal", "Bud",
        "Inflorescence", "Rose", "Tulip", "Lily", "Sunflower", "Daisy",
        "Bush", "Poplar", "Pine", "Willow",
    "Maple", "Taxad", "Cypress", "Bamboo", "Oak", "CoCo", "Grass",
    "Babysbreath", "Peony", "Cactus", "Carnation",
    "Violet", "Aloe", "Mimosa", "Ginkgo", "Lotus", "Coral",
    "Algae", "Kelp", "Crops", "River", "Sea", "Desert",
        "Sky", "Mountain", "Manor", "Forest", "School", "City", "Tropic", "Country" };
}
