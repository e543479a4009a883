using System;

namespace GARLELIX
{
    /// <summary>
    /// 一个任务: its TaskTest, the progress made on each of its targets, and whether it was claimed.
    /// </summary>
    [Serializable]
    public class Task
    {
        /// <summary>
        /// The signs a TaskTest has targets for, in the order of nums.
        /// </summary>
        static readonly string[] Signs = { "play", "upgrade", "adv", "turntable" };

        public TaskTest taskTest;
        public int[] nums = new int[4];
        /// <summary>
        /// 已领取
        /// </summary>
        public bool isGet;

        int[] Targets()
        {
            return new[] { taskTest.play_target_num, taskTest.upgrade_target_num, taskTest.adv_target_num, taskTest.turntable_target_num };
        }

        /// <summary>
        /// Adds the amount when this unfinished task has a target for the sign, stopping at the
        /// target; true when the progress moved.
        /// </summary>
        public bool Refresh(TaskArgs args)
        {
            int i = Array.IndexOf(Signs, args.sign);
            if (i < 0 || isGet || IsAccomplish()) return false;
            int target = Targets()[i];
            if (nums[i] >= target) return false;
            nums[i] = Math.Min(target, nums[i] + args.amount);
            return true;
        }

        /// <summary>
        /// 完成: every target reached.
        /// </summary>
        public bool IsAccomplish()
        {
            int[] targets = Targets();
            for (int i = 0; i < targets.Length; i++)
            {
                if (nums[i] < targets[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// 可领取: finished and not claimed yet.
        /// </summary>
        public bool IsCanGet()
        {
            return !isGet && IsAccomplish();
        }

        /// <summary>
        /// 进度 "done/target" over all targets.
        /// </summary>
        public string GetProgress()
        {
            int[] targets = Targets();
            int num = 0, sum = 0;
            for (int i = 0; i < targets.Length; i++)
            {
                num += Math.Min(nums[i], targets[i]);
                sum += targets[i];
            }
            return $"{num}/{sum}";
        }
    }
}
