// Stand-in for the Spine runtime: the scripts name its namespaces and Spine.AnimationState; nothing of it is called.
namespace Spine {
	public class AnimationState {
	}
}

namespace Spine.Unity {
	internal static class Namespace {
	}
}
