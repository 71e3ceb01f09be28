// Stand-in for the Steam client and its leaderboard server, which can't be had here. Named boards
// are kept in a text file, one line a board or an entry, tab-separated:
//   board  <board name>  <Ascending|Descending>
//   entry  <board name>  <player>  <friend|other>  <score>
// The file's path is the setting ROADGAME_STEAM_FILE (default ~/.roadgame/leaderboards.txt) and the
// user is the player named by ROADGAME_STEAM_USER (default "You"). Results arrive on RunCallbacks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Steamworks
{
    public struct SteamAPICall_t { public ulong m_SteamAPICall; }
    public struct SteamLeaderboard_t { public ulong m_SteamLeaderboard; }
    public struct SteamLeaderboardEntries_t { public ulong m_SteamLeaderboardEntries; }
    public struct CSteamID { public ulong m_SteamID; }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodNone, k_ELeaderboardUploadScoreMethodKeepBest, k_ELeaderboardUploadScoreMethodForceUpdate
    }

    public enum ELeaderboardDataRequest
    {
        k_ELeaderboardDataRequestGlobal, k_ELeaderboardDataRequestGlobalAroundUser, k_ELeaderboardDataRequestFriends
    }

    public enum ELeaderboardSortMethod { k_ELeaderboardSortMethodNone, k_ELeaderboardSortMethodAscending, k_ELeaderboardSortMethodDescending }

    public enum ELeaderboardDisplayType { k_ELeaderboardDisplayTypeNone, k_ELeaderboardDisplayTypeNumeric }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
        public int m_nGlobalRankPrevious;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
        public int m_cDetails;
    }

    /// <summary>Hands the result of one call to its handler when SteamAPI.RunCallbacks runs.</summary>
    public class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        /// <summary>
        /// In this stub, results are computed when the call is made and handed over on the next
        /// SteamAPI.RunCallbacks, with no server round trip as in Steam. The handler gets
        /// default(T) when the result is null.
        /// </summary>
        public void Set(SteamAPICall_t call, APIDispatchDelegate func) =>
            SteamAPI.waiting[call.m_SteamAPICall] = (result, failure) => func(result == null ? default : (T)result, failure);
    }

    public static class SteamAPI
    {
        private static ulong nextCall;
        private static readonly Dictionary<ulong, (object, bool)> results = new Dictionary<ulong, (object, bool)>();
        internal static readonly Dictionary<ulong, Action<object, bool>> waiting = new Dictionary<ulong, Action<object, bool>>();

        internal static SteamAPICall_t Answer(object result, bool failure)
        {
            results[++nextCall] = (result, failure);
            return new SteamAPICall_t { m_SteamAPICall = nextCall };
        }

        /// <summary>Delivers every finished call that has a handler.</summary>
        public static void RunCallbacks()
        {
            foreach (var call in waiting.Keys.Where(results.ContainsKey).ToList())
            {
                var handler = waiting[call];
                var (result, failure) = results[call];
                waiting.Remove(call);
                results.Remove(call);
                handler(result, failure);
            }
        }
    }

    public static class SteamUserStats
    {
        private static readonly Dictionary<ulong, List<LeaderboardEntry_t>> downloads = new Dictionary<ulong, List<LeaderboardEntry_t>>();

        /// <summary>
        /// The display type is ignored in this stub, whereas Steam stores it with a board it
        /// creates. Handles here are the board's place in the file plus one.
        /// </summary>
        public static SteamAPICall_t FindOrCreateLeaderboard(string name, ELeaderboardSortMethod sort, ELeaderboardDisplayType display)
        {
            var file = SteamServer.Read();
            int index = file.boards.FindIndex(b => b.name == name);
            if (index < 0)
            {
                file.boards.Add((name, sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending));
                SteamServer.Write(file);
                index = file.boards.Count - 1;
            }
            return SteamAPI.Answer(new LeaderboardFindResult_t
            {
                m_hSteamLeaderboard = new SteamLeaderboard_t { m_SteamLeaderboard = (ulong)index + 1 },
                // Found or created: either way the handle names a board.
                m_bLeaderboardFound = 1
            }, false);
        }

        /// <summary>
        /// The details array is ignored in this stub, unlike Steam, which stores up to detailsCount
        /// detail ints with the score.
        /// </summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t board, ELeaderboardUploadScoreMethod method, int score, int[] details, int detailsCount)
        {
            var file = SteamServer.Read();
            if (!file.TryBoard(board, out var name, out var ascending)) return SteamAPI.Answer(null, true);
            int before = file.Rank(name, ascending, SteamServer.UserName);
            int old = file.entries.FindIndex(e => e.board == name && e.player == SteamServer.UserName);
            bool better = old < 0 || (ascending ? score < file.entries[old].score : score > file.entries[old].score);
            bool change = method == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate
                ? old < 0 || score != file.entries[old].score
                : better;
            if (change)
            {
                if (old >= 0) file.entries.RemoveAt(old);
                file.entries.Add((name, SteamServer.UserName, false, score));
                SteamServer.Write(file);
            }
            return SteamAPI.Answer(new LeaderboardScoreUploaded_t
            {
                m_bSuccess = 1, m_hSteamLeaderboard = board, m_nScore = score, m_bScoreChanged = (byte)(change ? 1 : 0),
                m_nGlobalRankNew = file.Rank(name, ascending, SteamServer.UserName), m_nGlobalRankPrevious = before
            }, false);
        }

        /// <summary>
        ///     Global: ranks start to end. Around the user: start to end places from the user's own.
        ///     Friends: the user and every friend. Each entry keeps its global rank.
        /// </summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t board, ELeaderboardDataRequest request, int start, int end)
        {
            var file = SteamServer.Read();
            if (!file.TryBoard(board, out var name, out var ascending)) return SteamAPI.Answer(null, true);
            var ranked = file.Sorted(name, ascending)
                .Select((e, i) => new { e.player, e.friend, entry = new LeaderboardEntry_t { m_steamIDUser = SteamServer.Id(e.player), m_nGlobalRank = i + 1, m_nScore = e.score } })
                .ToList();
            int user = ranked.FindIndex(r => r.player == SteamServer.UserName);
            var chosen = request switch
            {
                ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends => ranked.Where(r => r.friend || r.player == SteamServer.UserName),
                ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser =>
                    user < 0 ? ranked.Take(0) : ranked.Skip(Math.Max(0, user + start)).Take(user + end - Math.Max(0, user + start) + 1),
                _ => ranked.Skip(Math.Max(0, start - 1)).Take(end - Math.Max(1, start) + 1)
            };
            var list = chosen.Select(r => r.entry).ToList();
            ulong handle = (ulong)downloads.Count + 1;
            downloads[handle] = list;
            return SteamAPI.Answer(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = board,
                m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t { m_SteamLeaderboardEntries = handle },
                m_cEntryCount = list.Count
            }, false);
        }

        /// <summary>
        /// No details are copied in this stub and m_cDetails stays 0, unlike Steam, which fills the
        /// details array up to detailsMax.
        /// </summary>
        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t entries, int index, out LeaderboardEntry_t entry, int[] details, int detailsMax)
        {
            entry = default;
            if (!downloads.TryGetValue(entries.m_SteamLeaderboardEntries, out var list) || index < 0 || index >= list.Count) return false;
            entry = list[index];
            return true;
        }
    }

    public static class SteamFriends
    {
        public static string GetFriendPersonaName(CSteamID id) => SteamServer.Name(id);
    }

    /// <summary>The leaderboard server's side: the file, the players and their ids.</summary>
    public static class SteamServer
    {
        private static readonly List<string> players = new List<string>();

        public static string FilePath = Environment.GetEnvironmentVariable("ROADGAME_STEAM_FILE") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".roadgame", "leaderboards.txt");

        public static string UserName = Environment.GetEnvironmentVariable("ROADGAME_STEAM_USER") ?? "You";

        /// <summary>
        /// Ids here are small numbers handed out in order of first sight within the process, unlike
        /// Steam's fixed 64-bit account ids.
        /// </summary>
        internal static CSteamID Id(string player)
        {
            if (!players.Contains(player)) players.Add(player);
            return new CSteamID { m_SteamID = (ulong)players.IndexOf(player) + 1 };
        }

        internal static string Name(CSteamID id) =>
            id.m_SteamID >= 1 && id.m_SteamID <= (ulong)players.Count ? players[(int)id.m_SteamID - 1] : "[unknown]";

        internal class Board
        {
            public List<(string name, bool ascending)> boards = new List<(string, bool)>();
            public List<(string board, string player, bool friend, int score)> entries = new List<(string, string, bool, int)>();

            public bool TryBoard(SteamLeaderboard_t handle, out string name, out bool ascending)
            {
                int i = (int)handle.m_SteamLeaderboard - 1;
                bool ok = i >= 0 && i < boards.Count;
                (name, ascending) = ok ? boards[i] : (null, false);
                return ok;
            }

            /// <summary>Best first by the board's sort; equal scores keep the file's order.</summary>
            public List<(string board, string player, bool friend, int score)> Sorted(string board, bool ascending)
            {
                var list = entries.Where(e => e.board == board);
                return (ascending ? list.OrderBy(e => e.score) : list.OrderByDescending(e => e.score)).ToList();
            }

            public int Rank(string board, bool ascending, string player) => Sorted(board, ascending).FindIndex(e => e.player == player) + 1;
        }

        internal static Board Read()
        {
            var file = new Board();
            if (!File.Exists(FilePath)) return file;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                var f = line.Split('\t');
                if (f[0] == "board" && f.Length >= 3) file.boards.Add((f[1], f[2] == "Ascending"));
                else if (f[0] == "entry" && f.Length >= 5) file.entries.Add((f[1], f[2], f[3] == "friend", int.Parse(f[4])));
            }
            foreach (var board in file.entries.Select(e => e.board).Distinct().Where(n => !file.boards.Any(b => b.name == n)).ToList())
            {
                file.boards.Add((board, false));
            }
            return file;
        }

        internal static void Write(Board file)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath,
                file.boards.Select(b => "board\t" + b.name + "\t" + (b.ascending ? "Ascending" : "Descending"))
                .Concat(file.entries.Select(e => string.Join("\t", "entry", e.board, e.player, e.friend ? "friend" : "other", e.score))));
        }
    }
}
