/*
 * Exercises the RalreTia helpers through their public calls: enum wire names, task timeouts,
 * string and JSON helpers, request cloning, the async lazy value, value sanitizing and ordered
 * async projection. The first half checks each helper doing its job. The second half pins the edge
 * cases: a missing attribute, a late or faulted task, malformed JSON, a request with no content,
 * and values that are not strings. No test shares state with another, so they can run in any
 * order.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RalreTia.Async;
using RalreTia.Extensions;
using RalreTia.Helpers;
using RalreTia.Http;
using Xunit;

namespace BraviNor.Tests.Part001
{
    public class RalreTiaTests
    {
        // --- jobs ---

        [Theory]
        [InlineData(ODataSystemQuery.Filter, "$filter")]
        [InlineData(ODataSystemQuery.SkipToken, "$skiptoken")]
        [InlineData(UriScheme.Https, "https")]
        public void FriendlyString_GivesTheWireName(Enum value, string expected) => Assert.Equal(expected, value.FriendlyString());

        /// <summary>
        /// The task is already complete, so its value 42 must come back well inside the five-second
        /// limit.
        /// </summary>
        [Fact]
        public async Task TimeoutAfter_ReturnsTheResultOfATaskThatFinishesInTime()
            => Assert.Equal(42, await Task.FromResult(42).TimeoutAfter(TimeSpan.FromSeconds(5)));

        [Fact]
        public void StringHelpers_ConvertCaseSanitizeAndParseJson()
        {
            // The first letter is lowered and the rest kept, and a one-letter string works too.
            Assert.Equal("firstName", "FirstName".ToCamelCase());
            Assert.Equal("x", "X".ToCamelCase());
            Assert.Equal("New York", "new york".ToTitleCase());
            // Worked example: the apostrophe is doubled, as OData string literals need, and the
            // result is then URL-encoded, so ' becomes %27%27, the spaces become + and & becomes
            // %26.
            Assert.Equal("O%27%27Brien+%26+Co", "O'Brien & Co".ODataSanitize());
            Assert.True(JsonHelper.TryParseJson("{\"a\": 1}", out var parsed));
            // The parsed result is indexed by property name, and the cast reads the number 1.
            Assert.Equal(1, (int)parsed["a"]);
        }

        [Fact]
        public async Task CloneAsync_CopiesMethodUriVersionContentHeadersAndProperties()
        {
            // HTTP/2, a header and a property are set so the clone is checked for each of them,
            // not only for method and URI.
            var source = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1/items")
            {
                Content = new StringContent("{\"id\":1}", Encoding.UTF8, "application/json"),
                Version = new Version(2, 0)
            };
            source.Headers.Add("X-Trace", "abc");
            source.Properties["attempt"] = 3;

            var clone = await source.CloneAsync();

            // A tuple lets one assertion cover method, URI and version together.
            Assert.Equal((HttpMethod.Post, source.RequestUri, source.Version), (clone.Method, clone.RequestUri, clone.Version));
            Assert.Equal("abc", clone.Headers.GetValues("X-Trace").Single());
            Assert.Equal(3, clone.Properties["attempt"]);
            Assert.Equal("application/json", clone.Content.Headers.ContentType.MediaType);
            Assert.Equal("{\"id\":1}", await clone.Content.ReadAsStringAsync());
            // The source stays readable, so a retry can clone it again.
            Assert.Equal("{\"id\":1}", await source.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task AsyncLazy_RunsTheFactoryOnceAndSharesTheResult()
        {
            var calls = 0;
            // The factory counts its runs and awaits a short delay, so the five awaiters below
            // overlap while it is still running.
            var lazy = new AsyncLazy<int>(async () => { Interlocked.Increment(ref calls); await Task.Delay(10); return 7; });

            // Five concurrent awaits of one lazy value: each must get 7 while the count stays at
            // 1.
            var results = await Task.WhenAll(Enumerable.Range(0, 5).Select(async _ => await lazy));

            Assert.All(results, r => Assert.Equal(7, r));
            Assert.Equal(1, calls);
        }

        [Fact]
        public void ValueHelper_PassesSafeValuesAndCleansUnsafeText()
        {
            // Letters, digits, underscore, space, dot and hyphen all pass here.
            Assert.True(ValueHelper.IsSafeValue("Order_12 .-A"));
            // Example: the quote, semicolon and question mark are dropped from "a';drop?", leaving
            // "adrop".
            Assert.Equal("adrop", ValueHelper.ToSafeValue("a';drop?"));
            // The extended form keeps + and @ but drops < and >.
            Assert.Equal("jane+x@example.org", ValueHelper.ToExtendedSafeValue("jane+x@example.org<>"));
        }

        /// <summary>
        /// Results keep input order, and each call gets the element's position: "a" with 0, "b"
        /// with 1, "c" with 2.
        /// </summary>
        [Fact]
        public async Task SelectAsync_KeepsOrderAndPassesTheIndex()
            => Assert.Equal(new[] { "a0", "b1", "c2" }, await new[] { "a", "b", "c" }.SelectAsync((s, i) => Task.FromResult(s + i)));

        // --- rules and error paths ---

        [Theory]
        [InlineData(false, null)]
        [InlineData(true, "First")]
        public void FriendlyString_WithoutAttribute_GivesNullOrTheNameOnFallback(bool fallback, string expected)
            => Assert.Equal(expected, InstanceType.First.FriendlyString(fallback));

        [Fact]
        public async Task TimeoutAfter_LateTask_ThrowsTimeoutException()
        {
            // A five-second task against a 20 ms limit must fail with TimeoutException and the
            // standard message.
            var ex = await Assert.ThrowsAsync<TimeoutException>(() => Task.Delay(5000).TimeoutAfter(TimeSpan.FromMilliseconds(20)));
            Assert.Equal("The operation has timed out.", ex.Message);
            // The same check for a task that carries a result.
            await Assert.ThrowsAsync<TimeoutException>(() => Task.Delay(5000).ContinueWith(_ => 1).TimeoutAfter(TimeSpan.FromMilliseconds(20)));
        }

        /// <summary>
        /// A task that fails before the limit surfaces its own InvalidOperationException, not a
        /// TimeoutException.
        /// </summary>
        [Fact]
        public async Task TimeoutAfter_FaultedTask_PassesOnItsOwnException()
            => await Assert.ThrowsAsync<InvalidOperationException>(
                () => Task.FromException(new InvalidOperationException()).TimeoutAfter(TimeSpan.FromSeconds(5)));

        /// <summary>
        /// Cases: an array is JSON but not an object; broken, plain and empty text are neither;
        /// surrounding whitespace is tolerated, and the object parses.
        /// </summary>
        [Theory]
        [InlineData("[1, 2]", true, false)]
        [InlineData("{ \"a\": }", false, false)]
        [InlineData("plain text", false, false)]
        [InlineData("", false, false)]
        [InlineData("  {\"a\":1}  ", true, true)]
        public void IsJsonAndTryParseJson_AcceptWellFormedJson_ParseOnlyObjects(string text, bool isJson, bool isObject)
        {
            Assert.Equal(isJson, text.IsJson());
            Assert.Equal(isObject, JsonHelper.TryParseJson(text, out var parsed));
            // On failure the out value must be null, not a partial result.
            Assert.Equal(isObject, parsed != null);
            if (!isObject)
            {
                // For each non-object case, ToJObject must throw rather than return something.
                Assert.ThrowsAny<Exception>(() => text.ToJObject());
            }
        }

        /// <summary>
        /// A request without a body clones to one whose Content is null, not empty.
        /// </summary>
        [Fact]
        public async Task CloneAsync_WithoutContent_GivesNullContent()
            => Assert.Null((await new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1/").CloneAsync()).Content);

        [Fact]
        public async Task AsyncLazy_SyncFactory_StartsOnceOnStart()
        {
            var calls = 0;
            var lazy = new AsyncLazy<string>(() => { Interlocked.Increment(ref calls); return "v"; });

            // Two Start calls must still run the factory once, and the later await gets that one
            // result.
            lazy.Start();
            lazy.Start();

            Assert.Equal("v", await lazy);
            Assert.Equal(1, calls);
        }

        /// <summary>
        /// Values other than strings are judged by type: null, numbers and booleans pass, while a
        /// char and an enum fail both checks. Strings are judged by content: "a@b" passes only the
        /// extended check, and "a#b" fails both.
        /// </summary>
        [Theory]
        [InlineData(null, true, true)]
        [InlineData(12, true, true)]
        [InlineData(1.5d, true, true)]
        [InlineData(true, true, true)]
        [InlineData('c', false, false)]
        [InlineData(InstanceType.All, false, false)]
        [InlineData("a@b", false, true)]
        [InlineData("a#b", false, false)]
        public void IsSafeValue_JudgesStringsByContentAndOthersByType(object value, bool safe, bool extendedSafe)
        {
            Assert.Equal(safe, ValueHelper.IsSafeValue(value));
            Assert.Equal(extendedSafe, ValueHelper.IsExtendedSafeValue(value));
            if (!(value is string))
            {
                // For values other than strings, the To methods pass a safe value through
                // unchanged and give null for an unsafe one.
                Assert.Equal(safe ? value : null, ValueHelper.ToSafeValue(value));
                Assert.Equal(extendedSafe ? value : null, ValueHelper.ToExtendedSafeValue(value));
            }
        }
    }
}
