/*
 * Component whose single private method takes four byte arrays and does nothing with them.
 */
using UnityEngine;

public class LiveTileHandlerWSA : MonoBehaviour
{

    private void UpdateTiles(byte[] liveTileMedium, byte[] logoTileMedium, byte[] liveTileWide, byte[] logoTileWide)
    {
    }
}
