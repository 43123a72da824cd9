/**
 * @file LBConstants.cs
 * @date 04.12.2015
 * @brief Konstantenklasse für den Level Builder
 */

public class LBConstants
{
// ===========================================================================
// =  Level Builder
// ===========================================================================
    // ---------------------------------------------------------------------------
    // - Prefab Paths
    // ---------------------------------------------------------------------------
    public const string PREFAB_PATH_LEVEL_BASE = "Prefabs/Level/LevelBuilder/LEVEL_Base";

    // ---------------------------------------------------------------------------
    // - GameObject Namen (innerhalb der Level_Base Hierarchy)
    // ---------------------------------------------------------------------------
    public const string OBJECT_NAME_LEVEL_BASE     = "LEVEL_Base";    // SINGLETON-Root-Node nach der alles oninitialisiert wird !
    /// <summary>
    /// A name used to look up this node; it must match the node's name in the prefab hierarchy.
    /// </summary>
    public const string OBJECT_NAME_LEVEL_OBJECTS  = "LEVEL_Objects"; // Sammelknoten für ALLE (!) Level-Objekte (direkt parallel zum gameObject Base)

    // -- Base -------------------------------------------------------------------
    public const string OBJECT_NAME_AREAS_PARENT   = "2 - Areas";
    /// <summary>
    /// These are names of child objects, not paths, so renaming them in the prefab breaks the
    /// lookup.
    /// </summary>
    public const string OBJECT_NAME_BUBBLES_PARENT = "Bubbles";
    public const string OBJECT_NAME_LIGHTRAYS_PARENT = "Lightrays";
}
