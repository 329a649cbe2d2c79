// Stand-in for Thread Ninja's CielaSpike namespace, imported but unused by IntroControl.
namespace CielaSpike {
}
