/*
 * Flags describing a meta provider; Transient is bit 0 and None is zero.
 */
using System;

namespace Cyotek.Web.Crawler
{
  [Flags]
  public enum MetaProviderHint
  {
    None = 0,

    Transient = 1 << 0
  }
}
