// Pattern prefabs built in code and registered in Resources under "Patterns/<Directory>/<Name>", as the
// game's pattern prefab files would be: a root with Pattern, Group and Tags, blocks with a tile model and
// a Geometry whose top face is a Surface4.
using System.Collections.Generic;
using System.Linq;
using Mechanic.Geometry;
using UnityEngine;

namespace Host
{
    public static class Patterns
    {
        // A unit cube's top face (y = 0.5), its vertexes going round the face.
        static Mesh top;
        static Mesh Top
        {
            get
            {
                if (top == null) top = new Mesh { name = "CubeTop", vertices = new[] { new Vector3(-0.5f, 0.5f, -0.5f), new Vector3(-0.5f, 0.5f, 0.5f), new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0.5f, 0.5f, -0.5f) } };
                return top;
            }
        }

        // The tiles' plain material; each tile's renderer makes its own copy when it is tinted.
        static readonly Material TileMaterial = new Material(Shader.Find("Standard")) { name = "Tile" };

        // A pattern root: Pattern (no entries or exits yet), Group, Tags from a space or comma separated list.
        public static GameObject Pattern(string name, string tags)
        {
            var root = Build.Go(name, null, typeof(Pattern), typeof(Group), typeof(Tags), typeof(DestroyOnDistance));
            var p = root.GetComponent<Pattern>();
            p.Entries = new Transform[0];
            p.Exits = new Transform[0];
            root.GetComponent<Tags>().TagSet = tags.Split(new[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(t => new Tag { Name = t, Value = "" }).ToList();
            return root;
        }

        // A block at a cell of the pattern (or of a sub-group): Block with its TileModel (MeshRenderer,
        // Animator, TileJitter), a "Geometry" child (Geometry, MeshFilter, MeshRenderer) and its top face, the
        // Surface4 on the Geometry's child "Surface". The hero stands at cell + (0, 0.5, 0).
        public static Block Block(GameObject pattern, Vector3 cell, Transform parent = null)
        {
            var go = Build.Go("Block", parent != null ? parent : pattern.transform).At(cell.x, cell.y, cell.z);
            var block = go.AddComponent<Block>();
            block.TileModel = Build.Go("Tile", go.transform, typeof(MeshRenderer), typeof(Animator), typeof(TileJitter)).transform;
            block.TileModel.GetComponent<MeshRenderer>().sharedMaterial = TileMaterial;
            var geo = Build.Go("Geometry", go.transform);
            var filter = geo.AddComponent<MeshFilter>();
            filter.sharedMesh = Top;
            geo.AddComponent<MeshRenderer>();
            var geometry = geo.AddComponent<Geometry>();
            var s = Build.Add<Surface4>("Surface", geo.transform);
            s.Initialize(filter, geometry);
            s._center = new Vector3(0f, 0.5f, 0f);
            s._normal = Vector3.up;
            s._surfaceIndexes = new List<int> { 0, 1, 2, 3 };
            // Wound so that GetWorldNormal points up.
            s._trianglesIndexes = new List<Surface4.TriangleIndexes> { new Surface4.TriangleIndexes { VrxIndxes = new[] { 0, 1, 2 } }, new Surface4.TriangleIndexes { VrxIndxes = new[] { 0, 2, 3 } } };
            return block;
        }

        // The top face of a block: mechanics components (triggers, pickups, HardLink) go on its object.
        public static Surface4 Surface(this Block block)
        {
            return block.GetComponentInChildren<Surface4>(true);
        }

        // A path of blocks from cell (0,0,0): each move is 'x', 'z' (+1 along that axis) or 'X', 'Z' (-1).
        // The entry is the first cell and the exit one step past the last block, along the last move.
        public static Block[] Path(GameObject pattern, string moves)
        {
            var cell = Vector3.zero;
            var step = Vector3.forward;
            var blocks = new List<Block> { Block(pattern, cell) };
            foreach (var m in moves)
            {
                step = m == 'x' ? Vector3.right : m == 'X' ? Vector3.left : m == 'z' ? Vector3.forward : -Vector3.forward;
                cell += step;
                blocks.Add(Block(pattern, cell));
            }
            Ends(pattern, Vector3.zero, cell + step);
            return blocks.ToArray();
        }

        // Adds an entry and an exit marker at pattern-local points.
        public static void Ends(GameObject pattern, Vector3 entry, Vector3 exit)
        {
            var p = pattern.GetComponent<Pattern>();
            p.Entries = p.Entries.Concat(new[] { Build.Go("Entry", pattern.transform).At(entry.x, entry.y, entry.z).transform }).ToArray();
            p.Exits = p.Exits.Concat(new[] { Build.Go("Exit", pattern.transform).At(exit.x, exit.y, exit.z).transform }).ToArray();
        }

        // An intent on an object (a surface's, the pattern's...) aimed at the destination objects.
        public static T Intent<T>(GameObject on, params GameObject[] destinations) where T : IntentBase
        {
            var intent = on.AddComponent<T>();
            intent.DestinationObjects = destinations;
            return intent;
        }

        // A trigger on an object that applies the intents in order, each after its delay (0 here);
        // workCount 0 fires every time.
        public static T Trigger<T>(GameObject on, int workCount, params IntentBase[] intents) where T : TriggerBase
        {
            var trigger = on.AddComponent<T>();
            trigger.WorkCount = workCount;
            trigger.IntentSequence = intents.Select(i => new TriggerBase.IntentSequenceItem { Intent = i }).ToList();
            return trigger;
        }

        // Makes the root a prefab and registers it as "Patterns/<directory>/<name>".
        public static GameObject Register(string directory, GameObject pattern)
        {
            Resources.Register("Patterns/" + directory + "/" + pattern.name, Build.Prefab(pattern));
            return pattern;
        }
    }
}
