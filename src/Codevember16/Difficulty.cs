/*
 * Three difficulty steps; by default they are numbered 0, 1 and 2 in this order.
 */
namespace Codevember16 {
  public enum Difficulty {
    Easy,
    Medium,
    Hard
  }
}
