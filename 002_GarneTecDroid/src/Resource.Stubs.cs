// Stands in for the build-generated part of Resource (the ids aapt assigns) for this build.
namespace GarneTec.Droid
{
    public partial class Resource
    {
        /// <summary>
        /// Not partial, so this is the only declaration of Resource.Drawable, and EntryBorder is
        /// its only id.
        /// </summary>
        public class Drawable
        {
            /// <summary>
            /// A const is compiled into every reader, so changing the value here only reaches code
            /// that is rebuilt.
            /// </summary>
            public const int EntryBorder = 0x7f080001;
        }

        public partial class Styleable
        {
            /// <summary>
            /// Declared without initializers, so each array field holds null until something
            /// assigns it; reading a length or an item before then throws NullReferenceException.
            /// </summary>
            public static int[] ActionBar, ActionBarLayout, ActionMenuItemView, ActionMenuView, ActionMode,
                ActivityChooserView, AlertDialog, AnimatedStateListDrawableCompat, AnimatedStateListDrawableItem,
                AnimatedStateListDrawableTransition, AppBarLayout, AppBarLayoutStates, AppBarLayout_Layout,
                AppCompatImageView, AppCompatSeekBar, AppCompatTextHelper, AppCompatTextView, AppCompatTheme, BottomAppBar,
                BottomNavigationView, BottomSheetBehavior_Layout, ButtonBarLayout, CardView, Chip, ChipGroup,
                CollapsingToolbarLayout, CollapsingToolbarLayout_Layout, ColorStateListItem, CompoundButton,
                CoordinatorLayout, CoordinatorLayout_Layout, DesignTheme, DrawerArrowToggle, FloatingActionButton,
                FloatingActionButton_Behavior_Layout, FlowLayout, FontFamily, FontFamilyFont, ForegroundLinearLayout,
                GradientColor, GradientColorItem, LinearLayoutCompat, LinearLayoutCompat_Layout, ListPopupWindow,
                LoadingImageView, MapAttrs, MaterialButton, MaterialCardView, MaterialComponentsTheme, MediaRouteButton,
                MenuGroup, MenuItem, MenuView, NavigationView, PopupWindow, PopupWindowBackgroundState, RecycleListView,
                RecyclerView, ScrimInsetsFrameLayout, ScrollingViewBehavior_Layout, SearchView, SignInButton, Snackbar,
                SnackbarLayout, Spinner, StateListDrawable, StateListDrawableItem, SwitchCompat, TabItem, TabLayout,
                TextAppearance, TextInputLayout, ThemeEnforcement, Toolbar, View, ViewBackgroundHelper, ViewStubCompat;
        }
    }
}
