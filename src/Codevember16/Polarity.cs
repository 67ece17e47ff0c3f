/*
 * Charge of a space object; Positive is 0, so a Polarity field left unset reads Positive.
 */
namespace Codevember16 {
  public enum Polarity {
    Positive,
    Negative,
    Neutral
  }
}
