/*
 * Checks that StoryJsonConverter turns a JSON null into 0 and a number written as a string into
 * that number.
 */
using Newtonsoft.Json;
using Xunit;

namespace Game.Tests
{
    public class StoryContentTests
    {
        /// <summary>
        /// Public int fields that the converter fills.
        /// </summary>
        class Reward
        {
            public int coins;
            public int exp;
        }

        [Fact]
        public void StoryConverterReadsNullAsZeroAndNumbersWrittenAsText()
        {
            Reward reward = JsonConvert.DeserializeObject<Reward>("{\"coins\":null,\"exp\":\"25\"}", new StoryJsonConverter());

            Assert.Equal(0, reward.coins);
            Assert.Equal(25, reward.exp);
        }
    }
}
