/*
 * Works out chapter progress from the completed level count, where each chapter spans
 * LEVELS_PER_REGION levels, and builds asset and text keys from a fixed, index-ordered table of
 * chapter entries. It also keeps two sets of reward product ids, one for chapters already
 * completed and one for chapters still ahead. Init fills these sets, re-fills them on every
 * UserUpdatedEvent and decides whether the chapter intro is due. ChapterComplete sets the intro
 * flag, applies the finished chapter's product when it is a purchase product, and rebuilds the
 * sets.
 */
using System;
using System.Collections.Generic;
using Mediators;
using SocialModule;
using LANTAVAN.Server;
using UnityEngine;
using UserInterface.System;
using Purchasing;

public static class ChapterMediator
{
    /// <summary>
    /// Position in this list is the chapter number, so reordering entries changes which rewards,
    /// cards and chips belong to which chapter.
    /// </summary>
    private static List<ChapterInformation> _chapterInformation = new List<ChapterInformation>
    {
        new ChapterInformation("SHANGHAI", "CHI", "2", "hb.r.mtrd.cn.t3", true),
        new ChapterInformation("BEIJING", "CHI", "1", "hb.r.ftr.cn.drgn", true),
        new ChapterInformation("XIAN", "CHI", "2", "hb.r.ftr.md.frpl", true),
        new ChapterInformation("PARIS", "FRA", "1", "hb.r.mtrd.fr.t3", false),
        new ChapterInformation("BORDEAUX", "FRA", "2", "hb.r.ftr.md.tnk", false),
        new ChapterInformation("LYON", "FRA", "3", "hb.r.ftr.md.hrp", false),
        new ChapterInformation("ROME", "ITA", "1", "hb.r.mtrd.it.t3", false),
        new ChapterInformation("PISA", "ITA", "2", "hb.r.ftr.it.fntn", false),
        new ChapterInformation("MEXICOCITY", "MEX", "1", "hb.r.mtrd.mx.t3", false),
        new ChapterInformation("VENICE", "ITA", "2", "hb.r.ftr.md.ufo", false),
        new ChapterInformation("MARSEILLE", "FRA", "2", string.Empty, false)
    };
    private static HashSet<string> _productsToCome = null;
    private static HashSet<string> _productsGiven = null;

    /// <summary>
    /// Both sets are built on first read if Init has not run yet.
    /// </summary>
    public static HashSet<string> ProductsToCome { get { if (_productsToCome == null) UpdateProductRewards(); return _productsToCome; } }
    public static HashSet<string> ProductsGiven { get { if (_productsGiven == null) UpdateProductRewards(); return _productsGiven; } }

    public static bool ShowChapterIntro = false;

    public static void Init()
    {
        UpdateProductRewards();
        UserAssistant.UserUpdatedEvent += UpdateProductRewards;
        // The intro is due only when the completed level count sits exactly on a chapter boundary,
        // is above zero and chapters remain; for example, with a chapter size of 10, 30 completed
        // levels of 11 chapters qualifies but 31 does not.
        ShowChapterIntro = ProgressionMediator.GetCompletedLevels() > 0 && ProgressionMediator.GetCompletedLevels() % Constants.LEVELS_PER_REGION == 0 && GetCompletedChapters() < GetChapterAmount();
    }

    public static int GetCompletedChapters() { return ProgressionMediator.GetCompletedLevels() / Constants.LEVELS_PER_REGION; }

    public static int GetCurrentChapter() { return MatchMediator.CurrentLevelIndex / Constants.LEVELS_PER_REGION; }

    /// <summary>
    /// The index is not range-checked here, so it must lie within the table or the List indexer
    /// throws.
    /// </summary>
    public static string GetPostCardString(int index) { return "PostCard" + _chapterInformation[index].region; }

    public static string GetGridCardDefault(int index) { return "GridCard_" + _chapterInformation[index].country + "_1"; }

    public static string GetGridCard(int index) { return "GridCard_" + _chapterInformation[index].country + "_" + _chapterInformation[index].gridId; }

    public static string GetChefString(int index) { return "SpecialChef" + _chapterInformation[index].country; }

    public static string GetGameBackground(int index) { return "GameBackgroundPackage" + _chapterInformation[index].country; }

    public static string GetChapterStamp(int index) { return "Stamp" + _chapterInformation[index].country; }

    public static string GetChapterName(int index) { return "region" + _chapterInformation[index].region; }

    public static string GetChapterIllustratedName(int index) { return "illustrated" + _chapterInformation[index].region; }

    /// <summary>
    /// The configured count is clamped to the table size, so a negative value or, say, 20 against
    /// 11 entries both give 11.
    /// </summary>
    public static int GetChapterAmount()
    {
        int chapterAmount = ConfigAssistant.ChapterInfoCount;
        if (chapterAmount > _chapterInformation.Count || chapterAmount < 0)
            chapterAmount = _chapterInformation.Count;
        return chapterAmount;
    }

    public static Dictionary<int, int> GetChapterChips(int chapter)
    {
        // A chapter past the end of the table gets a new empty map, so callers see no overrides
        // rather than an exception.
        if (chapter >= _chapterInformation.Count)
            return new Dictionary<int, int>();
        return _chapterInformation[chapter].chipOverrides;
    }

    public static void ChapterComplete()
    {
        ShowChapterIntro = true;

        // The completed count already includes the chapter just finished, so 2 completed chapters
        // means index 1 was finished.
        int chapter = GetCompletedChapters() - 1;
        if (chapter < 0 || chapter >= _chapterInformation.Count)
            return;

        bool purchaseProduct = _chapterInformation[chapter].purchaseProduct;
        if (purchaseProduct)
        {
            string productId = _chapterInformation[chapter].rewardId;
            Product product = ProductList.GetProduct(productId);
            // Returning here also skips the reward rebuild and the analytics call.
            if (product == null)
                return;
            product.Apply();
        }

        UpdateProductRewards();
        AnalyticsMediator.ChefQuestComplete(chapter);
    }

    /// <summary>
    /// Rebuilds both sets from scratch, with chapters below the completed count going to given and
    /// all others to to-come; shared reward ids collapse into one set entry.
    /// </summary>
    public static void UpdateProductRewards()
    {
        _productsToCome = new HashSet<string>();
        _productsGiven = new HashSet<string>();
        int chaptersDone = GetCompletedChapters();
        for (int i = 0; i < _chapterInformation.Count; i++)
        {
            string productId = _chapterInformation[i].rewardId;
            if (i < chaptersDone)
            {
                _productsGiven.Add(productId);

                // Not all chapters have a product associated directly to it, but instead express the cooking with stamps.
                if (!_chapterInformation[i].purchaseProduct)
                    continue;

                Product product = ProductList.GetProduct(productId);
                if (product == null)
                    continue;
                // Applying only unpurchased products lets this run on every user update without
                // granting the same product twice.
                if (!product.IsPurchased())
                    product.Apply();
            }
            else
            {
                _productsToCome.Add(productId);
            }
        }
    }

    public static bool CompletedAllPuzzles()
    {
        // Uses the clamped chapter count, so config can end the puzzles before the table runs out.
        return ProgressionMediator.GetCompletedRegions() >= GetChapterAmount();
    }
}
