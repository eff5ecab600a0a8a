/*
 * Holds level configurations grouped by chapter in the inspector, and returns either a random
 * level of a chapter or a specific level by chapter and level index.
 */
using GameLib.Random;
using UnityEngine;

// Пока конфиги буду указывать в "ручную" в компоненте контейнере.
public class LevelConfigContainer : MonoBehaviour
{
    [System.Serializable]
    public class ChapterSet
    {
        public Level.Generator.LevelConfiguration[] Levels;
    }

    //Каждый ChapterSet отвечает за отдельный чаптер.
    public ChapterSet[] Chapters;

    public Level.Generator.LevelConfiguration GetRandomLevel(int chapter)
    {
        var random = new RandomHelper(-1);
        return random.FromArray<Level.Generator.LevelConfiguration>(Chapters[chapter].Levels);
    }

    public Level.Generator.LevelConfiguration GetLevel(int chapterIndex, int levelIndex)
    {
        // Out-of-range indexes are clamped, not rejected: with 3 chapters, 7 becomes 2 and -1
        // becomes 0; the level index is then clamped to that chapter's length.
        chapterIndex = Mathf.Clamp(chapterIndex, 0, Chapters.Length - 1);
        levelIndex = Mathf.Clamp(levelIndex, 0, Chapters[chapterIndex].Levels.Length - 1);

        return Chapters[chapterIndex].Levels[levelIndex];
    }
}
