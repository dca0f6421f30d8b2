// Stand-in for the game's story content server (the story files under the service address's story/ path): answers from the story files in the server's data folder.
using System;
using System.IO;
using Amazon.DynamoDBv2.DataModel;

namespace SocialRest
{
    /// <summary>
    /// Answers a request made to this machine (a loopback address) for story/&lt;version&gt;/&lt;file&gt; with that file
    /// of the server's data folder (the DynamoDB stand-in's folder, AWS_STANDIN_DATA, into which the host copies the
    /// server's files); a file the server does not hold goes unanswered, as a missing file does.
    /// </summary>
    internal static class StoryContentService
    {
        const string StoryFolder = "story";

        /// <summary>True with the file's text when the address is a story file the server holds; false for any other.</summary>
        public static bool TryAnswer(string url, out string answer)
        {
            answer = null;
            Uri uri;
            string[] segments = SocialRestService.LoopbackSegments(url, out uri);
            if (segments == null || segments.Length < 3 || segments[segments.Length - 3] != StoryFolder)
            {
                return false;
            }
            string file = Path.Combine(DynamoDBContext.DataRoot(), StoryFolder, segments[segments.Length - 2], segments[segments.Length - 1]);
            if (!File.Exists(file))
            {
                return false;
            }
            answer = File.ReadAllText(file);
            return true;
        }
    }
}
