using System.Linq;

namespace MEdiaSpaceCore
{
    public class Constants
    {
        // Network constants
        public const string OFFICE_IP = "203.0.113.10";
        public const int HEADER_FIELD_LENGTH = 4;
        public const int BUFFER_SIZE = 2048;
        public const int OFFICE_PORT = 8080;
        public const int SESSION_CHANNEL = 0;
        public const byte VIDEO_CHANNEL = 1;
        public const byte DATA_CHANNEL = 2;
        public const int NETWORK_CHECK_RATE = 10; // ms

        // Home requests, sent as value packets under their own keys
        public const string PEEK_NAME = "/peek/";
        public const string OFFICE_DOORBELL_NAME = "/officedoorbell/";
        public const int PEEK_DURATION = 5; // s of office video at the fast frame rate

        // Video network constants
        public enum VIDEO_PROTOCOLS {RAW, JPEG};
        public const int BYTES_PER_PIXEL = 3;
        public const double MAX_FRAMERATE = 30.0;

        // Home connection status
        public const string HOME_NOT_CONNECTED_STRING = "(not connected)";
        public const string HOME_CONNECTED_STRING = "Jordan's Home Office";

        // View constants
        public const int PBOX_MARGIN = 5;
        public const int HOME_FIRST_CONTRACT_THRESHOLD = 363; // Width at which first contraction happens
        public const int HOME_SECOND_CONTRACT_THRESHOLD = 293; // Width at which second contraction happens
        public const int HOME_CHAT_MIN_WIDTH_VISIBLE = 200;    // Don't completely contract chat box if there's less width than this
        public const int HOME_OUTCHAT_HALF_HEIGHT = 64;	// Outgoing chat height in half contraction
        public const int HOME_OUTCHAT_FULL_HEIGHT = 108; // Outgoing chat height in full height
        public const int HOME_CONTRACTED_CONTROL_DIST_TO_BOTTOM = 110; // Distance from components of the first contraction to the bottom
        public const int HOME_EXPANDED_CONTROL_DIST_TO_BOTTOM = 180; // Distance from components of the full view to the bottom
        public const int HOME_FIRSTBUTTONS_HEIGHT = 74; // Height of the buttons when they are in search duty
        public const int HOME_SECONDBUTTONS_HEIGHT = 70; // Height of the buttons when they are control videos

        // View constants -- in video
        public const int HOME_INVIDEO_DIST_TO_BOTTOM = 203; // Distance from in video to the bottom
        public const int HOME_INVIDEO_VERTICAL_GUTTER = 59; // Amount to give for the video window to be drawn
        public const int HOME_INVIDEO_HORIZONTAL_GUTTER = 20; // Amount to give for the video window to be drawn
        public const int HOME_INVIDEO_INITIAL_WIDTH = 800;  // Initial width of the video window
        public const int HOME_INVIDEO_INITIAL_HEIGHT = 484; // Initial height of the video window
        public const int HOME_INVIDEO_MINIMUM_WIDTH = 216; // Minimum width of the video window
        public const int HOME_INVIDEO_MINIMUM_HEIGHT = 162; // Minimum height of the video window
        public const int HOME_OUTVIDEO_INITIAL_WIDTH = 240;  // Initial width of the outgoing video
        public const int HOME_OUTVIDEO_INITIAL_HEIGHT = 180; // Initial height of the outgoing video
        public const int HOME_OUTVIDEO_MIN_WIDTH_VISIBLE = 400; // Minimum width to keep the outgoing video
        public const int HOME_OUTVIDEO_MIN_HEIGHT_VISIBLE = 300; // Minimum height to keep the outgoing video
    }
}
