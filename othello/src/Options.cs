/*
 * Options adds nothing to ABOptions, and its constructor is empty.
 */
using albhed;
using melsatix.ui;
using System.Windows.Forms;

namespace othello {
  public class Options : ABOptions {
    public Options() {
    }
  }
}
