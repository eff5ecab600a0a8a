// The tool scenes of the build: 2 preview (LevelPreviewCreator on a level of the game), 3 parsers
// (TestParserMath and TestParserTags over tagged children).
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class ToolScenes
    {
        public static void Preview()
        {
            // As in Game, patterns are registered and a PatternProvider exists before the preview
            // creator is built.
            GameContent.RegisterPatterns();
            Build.Go("PatternProvider", null, typeof(PatternProvider));
            var cam = Build.Go("PreviewCamera").At(-20f, 30f, -20f);
            cam.transform.localEulerAngles = new Vector3(45f, 45f, 0f);
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            var creator = Build.Add<LevelPreviewCreator>("LevelPreviewCreator");
            // Chapters() is called again here to preview the first level of the first chapter.
            creator.levelConfig = GameContent.Chapters()[0].Levels[0];
            creator.PreviewCamera = cam;
            Build.Wake();
        }

        public static void Parsers()
        {
            // With usual precedence this is 14 - 2, which is 12.
            Build.Add<TestParserMath>("TestParserMath").Expression = "(3 + 4) * 2 - 8 / 4";
            var tags = Build.Add<TestParserTags>("TestParserTags");
            // Straight and TurnLeft meet this query, while Butterfly is excluded by pickup.
            // Checkpoint and Untagged have neither straight nor turn, and StraightStar carries
            // both a wanted and an excluded tag in capitals.
            tags.TakeTags = "(straight or turn) and not pickup";
            Tagged("Straight", tags.transform, "straight");
            Tagged("TurnLeft", tags.transform, "turn", "left");
            Tagged("StraightStar", tags.transform, "Straight", "Pickup");
            Tagged("Butterfly", tags.transform, "pickup");
            Tagged("Checkpoint", tags.transform, "checkpoint");
            Build.Go("Untagged", tags.transform);
            Build.Wake();
        }

        static void Tagged(string name, Transform parent, params string[] tags)
        {
            // Each tag gets an empty Value, as Patterns.Pattern does.
            Build.Go(name, parent).AddComponent<Tags>().TagSet = tags.Select(t => new Tag { Name = t, Value = "" }).ToList();
        }
    }
}
