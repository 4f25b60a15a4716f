namespace Platform.Tests.PlatformCore
{
    using System;
    using System.Collections.Generic;

    using DradaLix.Platform.Models.ExecutionData;

    using ReactiveUI;

    using Xunit;

    /// <summary>
    /// The [Reactive] properties of the platform's models raise change notification once woven.
    /// </summary>
    public sealed class ReactiveModelTests
    {
        [Fact]
        public void AReactivePropertyChangeIsSeenThroughWhenAnyValue()
        {
            var record = new ActivityRecordModel();
            var seen = new List<string>();
            record.WhenAnyValue(x => x.AccountName).Subscribe(seen.Add);

            record.AccountName = "EQ-TRADER";

            Assert.Equal(new[] { null, "EQ-TRADER" }, seen);
        }
    }
}
