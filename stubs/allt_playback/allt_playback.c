/*
 * Stand-in for the native allt_playback player: the 15 functions the plug-in imports. It has no
 * audio device and no settings window; it keeps the player's state and prints what it would play
 * or show, one line each on stdout, once allt_init_logging has been called.
 */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
    float *samples;
    size_t num_samples;
    size_t channels;
} clip;

typedef struct {
    char *config_dir;
    int open;
    int sounding;
    float pitch;
    clip *clips;
    size_t num_clips;
    size_t clip_to_play;
} player;

static int logging;

static void say(const char *format, ...)
{
    va_list args;
    if (!logging) {
        return;
    }
    va_start(args, format);
    printf("allt_playback: ");
    vprintf(format, args);
    printf("\n");
    fflush(stdout);
    va_end(args);
}

static void free_clips(player *p)
{
    for (size_t i = 0; i < p->num_clips; i++) {
        free(p->clips[i].samples);
    }
    free(p->clips);
    p->clips = NULL;
    p->num_clips = 0;
}

void allt_init_logging(void)
{
    logging = 1;
    say("logging started");
}

player *allt_player_new(void)
{
    player *p = calloc(1, sizeof(player));
    p->pitch = 1.0f;
    return p;
}

player *allt_player_load(const char *config_dir)
{
    player *p = allt_player_new();
    p->config_dir = strdup(config_dir);
    say("loaded settings from %s", config_dir);
    return p;
}

void allt_player_drop(player *p)
{
    free_clips(p);
    free(p->config_dir);
    free(p);
}

intptr_t allt_player_tick(player *p)
{
    return 0;
}

int32_t allt_player_start_playback(player *p)
{
    p->open = 1;
    say("playback started");
    return 1;
}

void allt_player_stop_playback(player *p)
{
    p->open = 0;
    p->sounding = 0;
    say("playback stopped");
}

int32_t allt_player_push_set_num_trombone_clips(player *p, size_t num)
{
    if (!p->open) {
        return 0;
    }
    free_clips(p);
    p->clips = calloc(num, sizeof(clip));
    p->num_clips = num;
    return 1;
}

int32_t allt_player_push_set_trombone_clip_samples(player *p, size_t index, const float *samples,
                                                   size_t num_samples, size_t channels)
{
    if (!p->open || index >= p->num_clips || channels == 0) {
        return 0;
    }
    clip *c = &p->clips[index];
    free(c->samples);
    c->samples = malloc(num_samples * sizeof(float) + 1);
    memcpy(c->samples, samples, num_samples * sizeof(float));
    c->num_samples = num_samples;
    c->channels = channels;
    say("clip %zu: %zu frames, %zu channels", index, num_samples / channels, channels);
    return 1;
}

int32_t allt_player_push_set_clip_to_play(player *p, size_t index)
{
    if (!p->open || index >= p->num_clips) {
        return 0;
    }
    p->clip_to_play = index;
    return 1;
}

int32_t allt_player_push_set_pitch_multiplier(player *p, float multiplier)
{
    if (!p->open) {
        return 0;
    }
    if (p->sounding && multiplier != p->pitch) {
        say("pitch %.3f", multiplier);
    }
    p->pitch = multiplier;
    return 1;
}

int32_t allt_player_push_play(player *p)
{
    if (!p->open || p->clip_to_play >= p->num_clips || p->clips[p->clip_to_play].num_samples == 0) {
        return 0;
    }
    p->sounding = 1;
    say("playing clip %zu at pitch %.3f", p->clip_to_play, p->pitch);
    return 1;
}

/* Silences a sounding note, saying how it ended; false while the output is closed. */
static int32_t end_note(player *p, const char *how)
{
    if (!p->open) {
        return 0;
    }
    if (p->sounding) {
        p->sounding = 0;
        say("note %s", how);
    }
    return 1;
}

int32_t allt_player_push_stop(player *p)
{
    return end_note(p, "stopped");
}

int32_t allt_player_push_fade_out(player *p)
{
    return end_note(p, "faded out");
}

int32_t allt_player_open_config_ui(player *p)
{
    say("settings window for %s opened and closed", p->config_dir ? p->config_dir : "(no settings folder)");
    return 1;
}
